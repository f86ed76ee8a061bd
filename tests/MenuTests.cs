/*
 * Covers the main menu, level selection, the exit popup and background music through scenes built
 * by Play. Popups are checked by active state, scenes by build index or name, and quitting by
 * Host.QuitCalled. BuildMenu starts the three popups inactive and the title and play animators
 * disabled, and wires each menu handler to a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	MainMenu menu;
	Button play, policy, policyOk, yes, no;

	void BuildMenu() => Play(() =>
	{
		With<AudioSource>(Obj("LetsPlayPretendAfterSchoolLife"));
		With<TsAdsManager>(Obj("Ads"));
		menu = With<MainMenu>(Obj("Menu"), m =>
		{
			m.bus = Obj("Bus", 6, -3);
			m.clouds = Obj("Clouds", 0, 4);
			m.title = Obj("Title", 0, 6);
			m.BtnForPlay = Obj("Play", 0, -300);
			With<Animator>(m.title).enabled = false;
			With<Animator>(m.BtnForPlay).enabled = false;
			m.LoadingPopup = Obj("Loading");
			m.Loadingbus = Obj("LoadingBus", -900, 0, m.LoadingPopup.transform);
			m.ExitPopup = Obj("Exit");
			m.PolicyPopup = Obj("Policy");
			foreach (GameObject popup in new[] { m.LoadingPopup, m.ExitPopup, m.PolicyPopup }) popup.SetActive(false);
		});
		play = Wired("PlayButton", menu.PlayBtn);
		policy = Wired("PolicyButton", menu.policyBtn);
		policyOk = Wired("PolicyOk", menu.policyOk);
		yes = Wired("Yes", menu.yesBtn);
		no = Wired("No", menu.noBtn);
	}, "Menu");

	[Fact]
	public void J24_MenuIntroThenPlayLoadsLevelOne()
	{
		BuildMenu();
		Host.AddScene("Level1", () => { });
		// The menu sets aspect 1.5 and shows the banner. By 1.1 s the title is at (-2.57, 0.66)
		// and both animators run.
		Assert.Equal(1.5f, Camera.main.aspect);
		Assert.Contains("ShowBannerAd AudienceNetwork Top SmartBanner", EasyMobile.Advertising.Requests);
		Host.Wait(1.1);
		Assert.Equal(At(-2.57f, 0.66f), menu.title.transform.position);
		Assert.True(menu.title.GetComponent<Animator>().enabled && menu.BtnForPlay.GetComponent<Animator>().enabled);
		// Play opens the loading popup and starts the named music. The scene is still index 0 at
		// 7.6 s and Level1 by 8.2 s, with the banner hidden.
		Host.Click(play);
		Assert.True(menu.LoadingPopup.activeSelf);
		Assert.True(GameObject.Find("LetsPlayPretendAfterSchoolLife").GetComponent<AudioSource>().isPlaying);
		Host.Wait(6.5);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Host.Wait(0.6);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Contains("HideBannerAd AudienceNetwork Default", EasyMobile.Advertising.Requests);
	}

	[Fact]
	public void MenuPolicyAndExitPopups()
	{
		BuildMenu();
		Host.Click(policy);
		Assert.True(menu.PolicyPopup.activeSelf);
		// Escape is ignored while the policy popup is open; once that popup is closed, the same
		// key opens the exit popup.
		Host.Key(KeyCode.Escape);
		Assert.False(menu.ExitPopup.activeSelf);
		Host.Click(policyOk);
		Assert.False(menu.PolicyPopup.activeSelf);
		Host.Key(KeyCode.Escape);
		Assert.True(menu.ExitPopup.activeSelf);
		// No closes the exit popup without quitting; Yes quits.
		Host.Click(no);
		Assert.False(menu.ExitPopup.activeSelf);
		Assert.False(Host.QuitCalled);
		Host.Click(yes);
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void J25_SelectionPansThenScrollsAndLoadsTheChosenLevel()
	{
		ScrollRect scroll = null;
		Button second = null;
		Play(() =>
		{
			var select = With<_2Selection>(Obj("Selection"));
			scroll = With<ScrollRect>(Obj("Scroll", 0, 0, select.transform), s => s.vertical = false);
			second = Wired("Level2", () => select.selectionBtn(2));
		}, "Selection");
		for (int i = 1; i <= 2; i++) Host.AddScene("Level" + i, () => { });
		// At 4.99 s the camera is still at y = 6.45 with vertical scrolling off. By 10.04 s it is
		// at 0 and scrolling is back on.
		Host.Wait(4.99);
		Assert.Equal(6.45f, Camera.main.transform.position.y, 2);
		Assert.False(scroll.vertical);
		Host.Wait(5.05);
		Assert.Equal(0, Camera.main.transform.position.y, 2);
		Assert.True(scroll.vertical);
		Host.Click(second);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void SelectionEscapeGoesBackToTheMenu()
	{
		// Menu is registered before the selection scene, so Escape from selection can load it by
		// name.
		Host.AddScene("Menu", () => { });
		Play(() => With<_2Selection>(Obj("Selection")), "Selection");
		Host.Key(KeyCode.Escape);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J30_EscapeOpensExitPopupHidingButtonsNoRestoresYesQuits()
	{
		ExitPopUp exit = null;
		GameObject hidden = null, page = null;
		Play(() =>
		{
			hidden = Obj("Next");
			page = Obj("PrivacyPage");
			page.SetActive(false);
			exit = With<ExitPopUp>(Obj("ExitPopUp"), e => { e.ExitPopBg = Obj("Bg"); e.blackTexture = Obj("Black"); e.pp_Page = page; e.buttonAudioSource = With<AudioSource>(Obj("Click")); e.buttonClickSound = Sound("click"); e.arrayOfButtonsToHide = new[] { hidden }; });
		});
		Assert.False(exit.ExitPopBg.activeSelf);
		// Escape shows the popup and the black cover and hides the listed buttons. No undoes both
		// and plays the click sound.
		Host.Key(KeyCode.Escape);
		Assert.True(exit.ExitPopBg.activeSelf && exit.blackTexture.activeSelf);
		Assert.False(hidden.activeSelf);
		Host.Click(Wired("No", exit.NoButton));
		Assert.False(exit.ExitPopBg.activeSelf);
		Assert.True(hidden.activeSelf);
		Assert.Equal("click", exit.buttonAudioSource.lastOneShot.name);
		// With the privacy page open, Escape does not show the popup.
		page.SetActive(true);
		Host.Key(KeyCode.Escape);
		Assert.False(exit.ExitPopBg.activeSelf);
		Host.Click(Wired("Yes", exit.YesButton));
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void J31_OneMusicObjectLastsAcrossSceneLoads()
	{
		Play(() =>
		{
			var music = Obj("Music");
			With<MainScene>(Obj("Scene"), s => s.bgMusicInstance = music);
			With<BgSoundController>(Obj("BgSound"));
		}, "Menu");
		// After Menu reloads, one BgSoundController remains, the same object as before, and
		// MainScene.BgMusic points at the only Music object.
		GameObject first = GameObject.Find("BgSound");
		Host.LoadScene("Menu");
		Host.Frame();
		Assert.Single(Object.FindObjectsOfType<BgSoundController>());
		Assert.Same(first, GameObject.Find("BgSound"));
		Assert.Single(System.Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == "Music"));
		Assert.Same(GameObject.Find("Music"), MainScene.BgMusic);
	}
}
