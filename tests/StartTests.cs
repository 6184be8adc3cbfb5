using System.Linq;
using UnityEngine;
using Xunit;

// Issue "Start": the core jobs of the main scene, as the example builds it.
public class StartTests : GameTest
{
	[Fact]
	public void DailyPresentPausesAndItsTicketOutlivesAReload()
	{
		MainScene.Build();
		Engine.Run(1.5f);
		LoginPresents present = Object.FindObjectOfType<LoginPresents>();
		Assert.NotNull(present);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(Engine.Log, l => l.StartsWith("Notification schedule 1"));

		present.transform.Find("ButtonClose").gameObject.SendMessage("OnClick");
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(present == null);
		Engine.Reset();
		BaseSetting.Load();
		Assert.Equal(1, BaseSetting.RoulettePoint);
		Assert.False(BaseSetting.CheckLoginDate());
	}
}
