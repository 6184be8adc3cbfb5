using Vuforia;

namespace Vuforia
{
	/// <summary>
	/// A concrete, empty subclass, so that the abstract Vuforia base can be attached as a
	/// component.
	/// </summary>
	public class DeviceTrackerBehaviour : DeviceTrackerAbstractBehaviour
	{
	}
}
