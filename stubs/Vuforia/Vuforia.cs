// Stand-in for the Vuforia AR library: the abstract behaviours src/Vuforia derives from, and a
// trackable whose status the host sets with SetStatus (the camera device's report).
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, UNKNOWN, DETECTED, TRACKED, EXTENDED_TRACKED }
		public string TrackableName = "";
		public Status CurrentStatus { get; private set; }
		readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { mHandlers.Add(handler); }

		// Host side: the tracker reports a new status to every registered handler.
		public void SetStatus(Status s)
		{
			Status previous = CurrentStatus;
			CurrentStatus = s;
			foreach (ITrackableEventHandler h in mHandlers.ToArray()) h.OnTrackableStateChanged(previous, s);
		}
	}

	public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
	public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
	public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
	public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
	public abstract class DeviceTrackerAbstractBehaviour : MonoBehaviour { }
	public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
	public abstract class DigitalEyewearAbstractBehaviour : MonoBehaviour { }
}
