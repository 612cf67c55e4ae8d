/*
 * Grows a sprite to scale 7 while fading it out over one second.
 */
using UnityEngine;
using DG.Tweening;
public class EffectInterFace: MonoBehaviourHelper {
	public void GoAwayCircle(GameObject g){
		g.transform.DOScale(7,  1.0f);
		g.GetComponent<SpriteRenderer>().DOFade (0.0f, 1.0f);

	}

}
