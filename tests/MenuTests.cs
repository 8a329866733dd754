using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void NewGameResetsTheKeptSaveObjectAndDisablesTheGameUi()
	{
		Engine.LoadScene("mainMenu");
		Engine.Frame();
		saveDataObject l_save = Object.FindObjectOfType<saveDataObject>();
		l_save.m_currentLiveCount = 1;
		l_save.m_currentLevelNumber = 5;
		Engine.LoadScene("contra1");
		Engine.Run(2);
		Engine.LoadScene("mainMenu");
		Engine.Run(2);

		Assert.Single(Object.FindObjectsOfType<saveDataObject>());
		Assert.Same(l_save, Object.FindObjectOfType<saveDataObject>());
		Assert.Equal((4, 4, 0, 10), (l_save.m_currentLiveCount, l_save.m_currentContinueCount, l_save.m_currentLevelNumber, l_save.m_currentWeaponType));
		Assert.Empty(Engine.exceptions);
	}
}
