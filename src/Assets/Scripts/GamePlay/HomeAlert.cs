/*
 * Shows a home alert sprite when the home portal takes damage while the hero is more than
 * heroDistance to its right. Each hit resets a countdown, and Update hides the sprite once that
 * countdown runs out.
 */
using UnityEngine;

public class HomeAlert : MonoBehaviour {
	
	[SerializeField]
	private UnitManager unitManager;
	
	private Character homePortal;
	private UISprite alertSprite;
	
	public float defaultAlertDuration = 3;
	
	private float alertDuration = 0;
	
	public float heroDistance = 3;
	private Transform heroTransform;
	private Transform homePortalTransform;
	
	void Start () {
		homePortal = unitManager.HomePortal;
		
		// Hooks the portal's damage delegate so every hit on the portal calls
		// HomePortalBeingAttack.
		homePortal.dealDamageDelegate = HomePortalBeingAttack;
		
		heroTransform = unitManager.SummonedHero.transform.parent;
		homePortalTransform = homePortal.transform.parent;
		
		alertSprite = gameObject.GetComponent<UISprite>();
	}
	
	void Update () {
		if (alertSprite.enabled){
			// The countdown only runs while the sprite is shown, so repeated hits keep extending
			// the alert.
			alertDuration -= Time.deltaTime;
			if (alertDuration < 0){
				alertSprite.enabled = false;
			}
		}
	}
	
	void HomePortalBeingAttack(){
		if (homePortalTransform!=null){
			// Compares parent local x positions, e.g. hero 10 and portal 5 gives 5 > 3, so the
			// alert shows.
			if ((heroTransform.localPosition.x - homePortalTransform.localPosition.x) > heroDistance){
				alertDuration = defaultAlertDuration;
				
				if (!alertSprite.enabled){
					alertSprite.enabled = true;	
				}
			}
		}
	}
}
