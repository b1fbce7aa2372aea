/*
 * Runs the klaxon button. InitWindow hides it and sets its height from the controller type.
 * ActiveWindow shows it only once the tutorial reaches the second klaxon step. ClickButton sounds
 * the klaxon, counts the mission and starts a cooldown. TaskProgressBar fills the bar over that
 * cooldown, re-enables the button and, if the button is still shown, flashes the alarm.
 */
using UnityEngine;
using System.Collections;

public class KlaxonButtonLogic : MonoBehaviour
{
    public GameObject objectklaxonBtn;
    public UIButton btnKlaxon;
    public UIProgressBar progressBar;
    public GameObject objectAlarm;
    public GameObject objectAlert;

    bool isDelay;
    bool isShow = true;

    public void InitWindow()
    {
        objectAlert.SetActive(false);
        progressBar.value = 1f;
        isDelay = false;
        isShow = false;

        // Controller type 0 puts the button at height 260; any other type puts it at 490.
        if(AppGlobal.self.controllerType == 0)
            transform.localPosition = new Vector3(transform.localPosition.x, 260, transform.localPosition.z);
        else
            transform.localPosition = new Vector3(transform.localPosition.x, 490, transform.localPosition.z);

        objectklaxonBtn.SetActive(false);
    }

    public void ActiveWindow()
    {
        if (AppGlobal.self.TutorialStep < TUTORIAL_STEP.HURDLE_KLAXON_STEP2)
            return;
        
        ShowButton();
    }

    public void InActiveWindow()
    {
        HideButton();
    }

    private void ShowButton()
    {
        isShow = true;
        objectklaxonBtn.SetActive(true);
    }

    private void HideButton()
    {
        isShow = false;
        objectklaxonBtn.SetActive(false);
    }

    public void ClickButton()
    {
        // Clicks before the third klaxon tutorial step do nothing. At that step the tooltip is
        // hidden before the normal checks.
        if (AppGlobal.self.TutorialStep < TUTORIAL_STEP.HURDLE_KLAXON_STEP3)
            return;

        if (AppGlobal.self.TutorialStep == TUTORIAL_STEP.HURDLE_KLAXON_STEP3)
            DalligoTooltipWindowLogic.self.HideTutorial();

        // isDelay blocks reuse until TaskProgressBar finishes, and isShow blocks clicks while the
        // button is hidden.
        if (RunMainLogic.self.GameState == RunMainLogic.GAMESTATE.START && !isDelay && isShow)
        {
            RunCarLogic.self.UseKlaxon();

            RunMainLogic.self.SetMissionCountInGame(MISSION_TYPE.USE_KLAXON, 1);

            isDelay = true;

            btnKlaxon.isEnabled = false;
            progressBar.value = 0;

            StartCoroutine("TaskProgressBar");

            SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOCARFX, 7);

            RunMainLogic.self.TutorialHurdleAndKlaxon3();
        }
    }

    IEnumerator TaskProgressBar()
    {
        yield return 0;

        // The cooldown is the base time less the skill reduction, so 10 - 2 gives 8 seconds and
        // the bar shows elapsed / 8. Time.time follows the time scale. A cooldown of zero or less
        // skips the loop and frees the button at once.
        float fElaspse = RunCarLogic.self.KLAXON_COOLTIME - RunCarLogic.self.SkillKlaxonCooltime;
        float fStart = Time.time;

        while (Time.time - fStart < fElaspse)
        {
            progressBar.value = (Time.time - fStart) / fElaspse;
            
            if(progressBar.value >= 1f)
                break;

            yield return 0;
        }

        progressBar.value = 1f;
        btnKlaxon.isEnabled = true;
        isDelay = false;

        // objectAlert stays on; only the alarm is switched off after its 0.2 s flash.
        if (isShow)
        {
            objectAlarm.SetActive(true);
            objectAlert.SetActive(true);

            yield return new WaitForSeconds(0.2f);

            objectAlarm.SetActive(false);
        }
    }
}
