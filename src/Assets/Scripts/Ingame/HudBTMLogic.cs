using UnityEngine;

// 부스터 획득 표시 : HudBTMLogic3 와 같은 연출로 부스터 아이콘(hudObject)이 게이지(uiObject)로 날아간다.
public class HudBTMLogic : HudBTMLogic3 {
    public void Add () {
        hudObject.SetActive (true);
        Add (hudObject.transform);
    }
}
