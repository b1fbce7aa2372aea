/*
 * Scales, lowers and fades a carousel item each physics step according to its horizontal distance
 * from the centre. When the item enters the centre band, it makes its index the selected car and
 * notifies ChagoMainLogic.
 */
using UnityEngine;

public class CarScrollItemLogic : MonoBehaviour
{
#region Variable
	public UISprite spriteGlow;
	public Transform childTr;
	public Transform tr;
	public BoxCollider boxCollider;
	public ChagoCarScrollViewLogic scrollLogic;
	public int index = -1;
#endregion
	
#region Unity Function
	private void FixedUpdate()
	{
		// The offset is the absolute world x divided by a fixed factor; an offset of 90 or less
		// counts as centred.
		float offset = Mathf.Abs(transform.position.x) / 0.0015625f;
		if (offset <= 90f)
		{
			childTr.localScale = Vector3.one; 
			childTr.localPosition=Vector3.zero;
			Color color = spriteGlow.color;
			color.a = 1f;
			spriteGlow.color = color;
			
			// This fires once per arrival, because after SetSelectCar MyCarTempID equals index.
			if(index != AppGlobal.self.MyCarTempID) 
			{
				AppGlobal.self.SetSelectCar(index);
				ChagoMainLogic.self.ScrollCar();
				SoundLogic.self.Play(SoundLogic.AUDIOKIND.AUDIOFX, 2);
			}
		}
		else
		{
			// At offset 192 the item shrinks to 0.7, drops 20 units and its glow alpha reaches 0.
			float dn = 0.3f * offset / 192f;
			childTr.localScale = new Vector3(1f - dn, 1f - dn, 1f);
			Vector3 localpos = Vector3.zero;
			localpos.y = -20f * offset / 192f;
			childTr.localPosition = localpos;
			
			Color color = spriteGlow.color;
			color.a = 1f - (offset / 192f);
			spriteGlow.color = color;
		}
	}
#endregion
}
