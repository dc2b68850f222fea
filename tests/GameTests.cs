using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	[Fact]
	public void MenuStoresLevelOneAndHidesLoadScreen()
	{
		PlayerPrefs.DeleteAll();
		GameObject loadScreen = new GameObject("LoadScreen");
		new GameObject("LevelSelectBG").transform.SetParent(loadScreen.transform);
		new GameObject("Slider").AddComponent<Slider>().transform.SetParent(loadScreen.transform);
		new GameObject("LoadingText").AddComponent<Text>().transform.SetParent(loadScreen.transform);
		new GameObject("Index").AddComponent<Index>();
		Time.Pass(0.02f);
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
		Assert.Null(GameObject.Find("LoadScreen"));
	}
}
