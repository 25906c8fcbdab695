/*
 * Checks that scene 0 is still loaded after one second and that scene 1 is loaded by five.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void SplashScheduleLoadsTheMainMenu()
	{
		Play.Scene(0);
		Play.Seconds(1f);
		Assert.Equal(0, Application.loadedLevel);
		Play.Seconds(4f);
		Assert.Equal(1, Application.loadedLevel);
		Play.NoErrors();
	}
}
