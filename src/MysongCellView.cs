/*
 * Fills one song cell from PlayerPrefs keys built from the song name: the localized name, the best
 * score, a star or crown rating from the saved stage, a bm marker and a new badge. A click passes
 * the song name to cellButtonClicked.
 */
using System;
using System.Text;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class MysongCellView : EnhancedScrollerCellView
{
	private SongStoreData _data;

	public GameObject BuyButton;

	public Text SongNameText;

	public Text songstage;

	public Text songscore;

	public GameObject TypePanel;

	public GameObject DiamondPerfab;

	public GameObject BMPanel;

	public GameObject BMerfab_di1;

	public GameObject BMerfab_di2;

	public GameObject BMerfab_di3;

	public GameObject BMerfab_di4;

	public GameObject StarGroup;

	public GameObject CrownGroup;

	public GameObject Star1;

	public GameObject StarGray1;

	public GameObject Star2;

	public GameObject StarGray2;

	public GameObject Star3;

	public GameObject StarGray3;

	public GameObject Crown1;

	public GameObject CrownGray1;

	public GameObject Crown2;

	public GameObject CrownGray2;

	public GameObject Crown3;

	public GameObject CrownGray3;

	public GameObject NewSong;

	public bool isnew;

	public MyCellButtonClickedDelegate cellButtonClicked;

	public MyCellButtonIntegerClickedDelegate cellButtonFixedIntegerClicked;

	public MyCellButtonIntegerClickedDelegate cellButtonDataIntegerClicked;

	private StringBuilder stringbuilder = new StringBuilder();

	public void SetData(SongStoreData data, float cellsize)
	{
		this._data = data;
		// The key is "IDS_" plus the upper-cased name with spaces turned into underscores, so "My
		// Song" gives "IDS_MY_SONG".
		string songKey = this._data.songName.ToUpper().Replace(" ", "_");
		string musicName = EvroLio.Localization.Get("IDS_" + songKey);
		string bestLabel = EvroLio.Localization.Get("IDS_MESSAGE_GUEST_SIGN_BEST");
		this.SongNameText.text = musicName;
		this.songscore.text = bestLabel + PlayerPrefs.GetInt(this._data.songName + "_Score", 0).ToString();
		this.Displaylevel(PlayerPrefs.GetInt(this._data.songName + "_Stage", 0));
		this.DisplayBM(this._data.bm);
		this.NewSong.SetActive(true);
		// GetInt returns 0 for a missing key, so the badge shows only when "<name>_IsNew" holds a
		// nonzero value.
		if (PlayerPrefs.GetInt(this._data.songName + "_IsNew") == 0)
		{
			this.NewSong.SetActive(false);
		}
	}

	public void Displaylevel(int level)
	{
		// Everything is hidden first, so nothing from earlier data stays visible. A level outside
		// 0..6 leaves both groups hidden.
		this.StarGroup.SetActive(false);
		this.CrownGroup.SetActive(false);
		this.Star1.SetActive(false);
		this.StarGray1.SetActive(false);
		this.Star2.SetActive(false);
		this.StarGray2.SetActive(false);
		this.Star3.SetActive(false);
		this.StarGray3.SetActive(false);
		this.Crown1.SetActive(false);
		this.CrownGray1.SetActive(false);
		this.Crown2.SetActive(false);
		this.CrownGray2.SetActive(false);
		this.Crown3.SetActive(false);
		this.CrownGray3.SetActive(false);
		// Levels 0–3 show the star group with that many gold stars. Levels 4–6 show the crown
		// group with level minus 3 gold crowns, so 5 lights two crowns and greys the third.
		if (level == 0 || level == 1 || level == 2 || level == 3)
		{
			this.StarGroup.SetActive(true);
			this.StarGray1.SetActive(true);
			this.StarGray2.SetActive(true);
			this.StarGray3.SetActive(true);
		}
		else if (level == 4 || level == 5 || level == 6)
		{
			this.CrownGroup.SetActive(true);
			this.CrownGray1.SetActive(true);
			this.CrownGray2.SetActive(true);
			this.CrownGray3.SetActive(true);
		}
		if (level == 1)
		{
			this.Star1.SetActive(true);
			this.StarGray1.SetActive(false);
		}
		if (level == 2)
		{
			this.Star1.SetActive(true);
			this.StarGray1.SetActive(false);
			this.Star2.SetActive(true);
			this.StarGray2.SetActive(false);
		}
		if (level == 3)
		{
			this.Star1.SetActive(true);
			this.StarGray1.SetActive(false);
			this.Star2.SetActive(true);
			this.StarGray2.SetActive(false);
			this.Star3.SetActive(true);
			this.StarGray3.SetActive(false);
		}
		if (level == 4)
		{
			this.Crown1.SetActive(true);
			this.CrownGray1.SetActive(false);
		}
		if (level == 5)
		{
			this.Crown1.SetActive(true);
			this.CrownGray1.SetActive(false);
			this.Crown2.SetActive(true);
			this.CrownGray2.SetActive(false);
		}
		if (level == 6)
		{
			this.Crown1.SetActive(true);
			this.CrownGray1.SetActive(false);
			this.Crown2.SetActive(true);
			this.CrownGray2.SetActive(false);
			this.Crown3.SetActive(true);
			this.CrownGray3.SetActive(false);
		}
	}

	public void DisplayBM(string di)
	{
		// All children of BMPanel are hidden and then one marker is shown. Any value other than
		// di1–di3, null included, shows the di4 marker.
		int childCount = this.BMPanel.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			this.BMPanel.transform.GetChild(i).gameObject.SetActive(false);
		}
		if (di == "di1")
		{
			this.BMerfab_di1.SetActive(true);
		}
		else if (di == "di2")
		{
			this.BMerfab_di2.SetActive(true);
		}
		else if (di == "di3")
		{
			this.BMerfab_di3.SetActive(true);
		}
		else if (di == "di4")
		{
			this.BMerfab_di4.SetActive(true);
		}
		else
		{
			this.BMerfab_di4.SetActive(true);
		}
	}

	public void CellButton_OnClick()
	{
		// MyScrollerController sets this delegate when it hands out the cell; until then a click
		// does nothing.
		if (this.cellButtonClicked != null)
		{
			this.cellButtonClicked(this._data.songName);
		}
	}
}
