/*
 * Defines the serializable player save. SaveData holds currencies, upgrade grades, counters and an
 * attendance time, plus a fixed array of per-car Car records and a mission progress array, both
 * sized by AppGlobal constants in its constructor. Car carries one car's grade, level, experience,
 * part levels and best score, and InitCar or PurchaseCar resets them.
 */
using System;
using UnityEngine;

[Serializable]
public class Car
{
    public int grade;
    public int selGrade;
    public int level;
    public int xlevel;
    public int exp;
    public int expTotal;
    public int purchased;
    public int lvSpeed;
    public int lvBattery;
    public int lvTire;
    public int lvMotor;
    public int bestScore;

    public Car()
    {
        this.InitCar();
    }

    public void InitCar()
    {
        this.grade = 0;
        this.selGrade = 0;
        this.level = 1;
        this.xlevel = 1;
        this.exp = 0;
        this.expTotal = 0;
        this.purchased = 0;
        this.lvSpeed = 0;
        this.lvBattery = 0;
        this.lvTire = 0;
        this.lvMotor = 0;
        this.bestScore = 0;
    }

    /// <summary>
    /// Resets progress just like InitCar but sets purchased to 1, so buying a car always starts it
    /// at level 1 with no experience or part upgrades.
    /// </summary>
    public void PurchaseCar()
    {
        this.grade = 0;
        this.selGrade = 0;
        this.level = 1;
        this.xlevel = 1;
        this.exp = 0;
        this.expTotal = 0;
        this.purchased = 1;
        this.lvSpeed = 0;
        this.lvBattery = 0;
        this.lvTire = 0;
        this.lvMotor = 0;
        this.bestScore = 0;
    }
}

[Serializable]
public class SaveData
{
    public int gem;
    public int coin;
    public short sbooster;
    public short enhancedParts;
    public short enhancedSpeed;
    public byte coinGrade;
    public byte boltGrade;
    public byte boosterGrade;
    public byte klaxonGrade;
    public byte chargePartsGrade;
    public byte magneticGrade;
    public byte shieldGrade;
    public int bestscore;
    public int attCount;
    public int accCoin;
    public int accGem;
    public int accRun;
    public byte isPlayMaximumMode;
    public int packageState;
    public DateTime attendanceTime;
    public int lastcar;
    public int lastmodel;
    public Car[] _car;
    public int[] mission;

    public SaveData()
    {
        this.gem = 0;
        this.coin = 0;
        this.sbooster = 0;
        this.enhancedParts = 0;
        this.enhancedSpeed = 0;
        this.coinGrade = 0;
        this.boltGrade = 0;
        this.boosterGrade = 0;
        this.klaxonGrade = 0;
        this.chargePartsGrade = 0;
        this.magneticGrade = 0;
        this.shieldGrade = 0;
        this.bestscore = 0;
        this.attCount = 0;
        this.accCoin = 0;
        this.accGem = 0;
        this.accRun = 0;
        this.isPlayMaximumMode = 0;
        this.packageState = 0;
        // MinValue sorts before any real time, so comparing it with any recorded time finds it
        // earlier.
        this.attendanceTime = DateTime.MinValue;
        this.lastcar = 0;
        this.lastmodel = 0;
        // Every slot gets its own Car, so a fresh save has MAX_SAVECAR unpurchased cars at level 1
        // and no null entries.
        this._car = new Car[AppGlobal.MAX_SAVECAR];
        for (int i = 0; i < AppGlobal.MAX_SAVECAR; i++)
        {
            this._car[i] = new Car();
        }
        // Mission entries start at zero, one for each of AppGlobal.NUM_MISSION missions.
        this.mission = new int[AppGlobal.NUM_MISSION];
        for (int j = 0; j < AppGlobal.NUM_MISSION; j++)
        {
            this.mission[j] = 0;
        }
    }
}
