/*
 * Registers itself at Start with the TrackableBehaviour on the same object. On each tracking state
 * change, it enables or disables every child Renderer and UISprite, inactive ones included. It
 * also toggles arMenu the opposite way: hidden while a target is detected, tracked or
 * extended-tracked, and shown for any other status.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
	public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{
		#region PRIVATE_MEMBER_VARIABLES
		
		private TrackableBehaviour mTrackableBehaviour;

		public GameObject arMenu;
		
		#endregion // PRIVATE_MEMBER_VARIABLES



		#region UNTIY_MONOBEHAVIOUR_METHODS
		
		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			// With no TrackableBehaviour, the handler is never registered and receives no events.
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}
		
		#endregion // UNTIY_MONOBEHAVIOUR_METHODS



		#region PUBLIC_METHODS
		
		/// <summary>
		/// Implementation of the ITrackableEventHandler function called when the
		/// tracking state changes.
		/// </summary>
		public void OnTrackableStateChanged(
										TrackableBehaviour.Status previousStatus,
										TrackableBehaviour.Status newStatus)
		{
			// Any status other than these three counts as lost, so content is hidden for it.
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
			    newStatus == TrackableBehaviour.Status.TRACKED ||
			    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}

		#endregion // PUBLIC_METHODS
		
		#region PRIVATE_METHODS
		
		
		private void OnTrackingFound()
		{
			// Passing true includes inactive children, so their components are switched too.
			Renderer[] rendererComponents 		    = GetComponentsInChildren<Renderer>(true);
			UISprite[] uiSpries						= GetComponentsInChildren<UISprite>(true);
			
			// Enable rendering:
			foreach (Renderer component in rendererComponents) {
				component.enabled = true;
			}
			
			// Enable spirte
			foreach (UISprite component in uiSpries) {
				component.enabled = true;
			}

            // arMenu is optional; when it is null, only the target's content is toggled.
            if( arMenu != null ){
			    arMenu.SetActive(false);
            }
            
			// mTrackableBehaviour is set here, since the handler only receives events after
			// registering with it.
			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}
		
		
		private void OnTrackingLost()
		{
			Renderer[] rendererComponents 			= GetComponentsInChildren<Renderer>(true);
			UISprite[] uiSpries						= GetComponentsInChildren<UISprite>(true);
			
			// Disable rendering:
			foreach (Renderer component in rendererComponents) {
				component.enabled = false;
			}
			
			// Disable spirte
			foreach (UISprite component in uiSpries) {
				component.enabled = false;
			}
            
            if( arMenu != null ){
			    arMenu.SetActive(true);
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		}
		
		#endregion // PRIVATE_METHODS
	}
}
