using UnityEngine;

// 만들고 결과 풍선의 능력치 [외형 등급, 0 : 배터리 / 1 : 모터 / 2 : 타이어] (현재 차량의 외형 데이터)
public static class BallonStats {
	/// <summary>
	/// Every access allocates a new MAX_GRADE × 3 array and queries AppGlobal again.
	/// </summary>
	public static float[,] ballonStats {
		get {
			int carType = AppGlobal.self.MyCarID;
			float[,] stats = new float[AppGlobal.MAX_GRADE, 3];
			for (int grade = 0; grade < AppGlobal.MAX_GRADE; grade++) {
				stats[grade, 0] = AppGlobal.self.GetCarLookBatteryGauge(carType, grade);
				stats[grade, 1] = AppGlobal.self.GetCarLookMotorGauge(carType, grade);
				stats[grade, 2] = AppGlobal.self.GetCarLookTireGauge(carType, grade);
			}
			return stats;
		}
	}
}
