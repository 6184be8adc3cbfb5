/*
 * Opens the screenshot panel on a 600x400 screen, lets it capture and show the picture, then
 * shares and closes it, checking the file, pause and touch state at each step. A second test
 * answers the free-storage query with a small number and expects a dialog instead of a capture.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The screenshot panel of the main scene, through ScreenCaptureController.
public class ScreenshotTests : GameTest
{
	[Fact]
	public void CaptureShowsThePictureSharesItAndCloseRestoresThePlay()
	{
		int w = Screen.width, h = Screen.height;
		// With a fixed 600x400 screen the expected texture and display sizes are known.
		Screen.width = 600;
		Screen.height = 400;
		try
		{
			GameController game = StartGame();
			game.ShowScreenShot();
			ScreenCaptureController sns = Object.FindObjectOfType<ScreenCaptureController>();
			Assert.Same(game.dynamicUiPos, sns.transform.parent);
			Engine.Run(1f);
			string file = Directory.GetFiles(dataDir, "*.png").Single();
			Transform panel = sns.transform.Find("MainPanel");
			UITexture tex = panel.Find("Texture").GetComponent<UITexture>();
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal((600, 400), (tex.mainTexture.width, tex.mainTexture.height));
			// The picture is shown at 0.775 of its size: 600 x 0.775 = 465 and 400 x 0.775 = 310.
			Assert.Equal((465, 310), (tex.width, tex.height));
			Assert.False(GameController.isTouch);
			Assert.Equal(0, Time.timeScale);

			// A second request while the panel is open makes no second capture and no second file.
			game.ShowScreenShot();
			Engine.Run(1f);
			Assert.Single(Engine.Log, l => l.StartsWith("CaptureScreenshot"));
			Assert.Single(Directory.GetFiles(dataDir, "*.png"));

			panel.Find("ButtonShare").gameObject.SendMessage("OnClick");
			Assert.Contains(Engine.Log, l => l.StartsWith("Share ") && l.EndsWith(" " + file));
			// Closing restores timeScale to the game speed rather than to 1.
			BaseSetting.gameSpeed = 1.5f;
			panel.Find("ButtonClose").gameObject.SendMessage("OnClick");
			Engine.Frame();
			// The captured file is deleted when the panel closes.
			Assert.False(File.Exists(file));
			Assert.True(sns == null && tex.mainTexture == null);
			Assert.True(GameController.isTouch);
			Assert.Equal(1.5f, Time.timeScale);
		}
		finally
		{
			Screen.width = w;
			Screen.height = h;
		}
	}

	[Fact]
	public void TooLittleSpaceShowsTheDialogAndCapturesNothing()
	{
		// A free-storage answer this small makes the capture refuse; it is removed in the finally
		// block so later tests get the default answer.
		AndroidJavaObject.Answers["GetFreeStrage"] = 1572864L;
		try
		{
			GameController game = StartGame();
			game.ShowScreenShot();
			Engine.Run(1f);
			Assert.Contains("Dialog Not enough storage space.", Engine.Log);
			Assert.Equal(("Yes", "No", "Close"), (DialogManager.Instance.YesLabel, DialogManager.Instance.NoLabel, DialogManager.Instance.CloseLabel));
			Assert.Empty(Directory.GetFiles(dataDir, "*.png"));
			Assert.False(Object.FindObjectOfType<ScreenCaptureController>().mainPanelObj.activeSelf);
			Assert.True(GameController.isTouch);
			Assert.Equal(1, Time.timeScale);
		}
		finally
		{
			AndroidJavaObject.Answers.Remove("GetFreeStrage");
		}
	}
}
