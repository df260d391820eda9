using System;
using System.Text;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class MysongCellView : EnhancedScrollerCellView
{
	// Token: 0x0400763F RID: 30271
	private SongStoreData _data;

	// Token: 0x04007640 RID: 30272
	public GameObject BuyButton;

	// Token: 0x04007641 RID: 30273
	public Text SongNameText;

	// Token: 0x04007642 RID: 30274
	public Text songstage;

	// Token: 0x04007643 RID: 30275
	public Text songscore;

	// Token: 0x04007644 RID: 30276
	public GameObject TypePanel;

	// Token: 0x04007645 RID: 30277
	public GameObject DiamondPerfab;

	// Token: 0x04007646 RID: 30278
	public GameObject BMPanel;

	// Token: 0x04007647 RID: 30279
	public GameObject BMerfab_di1;

	// Token: 0x04007648 RID: 30280
	public GameObject BMerfab_di2;

	// Token: 0x04007649 RID: 30281
	public GameObject BMerfab_di3;

	// Token: 0x0400764A RID: 30282
	public GameObject BMerfab_di4;

	// Token: 0x0400764B RID: 30283
	public GameObject StarGroup;

	// Token: 0x0400764C RID: 30284
	public GameObject CrownGroup;

	// Token: 0x0400764D RID: 30285
	public GameObject Star1;

	// Token: 0x0400764E RID: 30286
	public GameObject StarGray1;

	// Token: 0x0400764F RID: 30287
	public GameObject Star2;

	// Token: 0x04007650 RID: 30288
	public GameObject StarGray2;

	// Token: 0x04007651 RID: 30289
	public GameObject Star3;

	// Token: 0x04007652 RID: 30290
	public GameObject StarGray3;

	// Token: 0x04007653 RID: 30291
	public GameObject Crown1;

	// Token: 0x04007654 RID: 30292
	public GameObject CrownGray1;

	// Token: 0x04007655 RID: 30293
	public GameObject Crown2;

	// Token: 0x04007656 RID: 30294
	public GameObject CrownGray2;

	// Token: 0x04007657 RID: 30295
	public GameObject Crown3;

	// Token: 0x04007658 RID: 30296
	public GameObject CrownGray3;

	// Token: 0x04007659 RID: 30297
	public GameObject NewSong;

	// Token: 0x0400765A RID: 30298
	public bool isnew;

	// Token: 0x0400765B RID: 30299
	public MyCellButtonClickedDelegate cellButtonClicked;

	// Token: 0x0400765C RID: 30300
	public MyCellButtonIntegerClickedDelegate cellButtonFixedIntegerClicked;

	// Token: 0x0400765D RID: 30301
	public MyCellButtonIntegerClickedDelegate cellButtonDataIntegerClicked;

	// Token: 0x0400765E RID: 30302
	private StringBuilder stringbuilder = new StringBuilder();

	// Token: 0x0600B5A0 RID: 46496 RVA: 0x00374E20 File Offset: 0x00373220
	public void SetData(SongStoreData data, float cellsize)
	{
		this._data = data;
		// Builds the lookup key, for example "my song" becomes "IDS_MY_SONG".
		string songKey = this._data.songName.ToUpper().Replace(" ", "_");
		string musicName = EvroLio.Localization.Get("IDS_" + songKey);
		string bestLabel = EvroLio.Localization.Get("IDS_MESSAGE_GUEST_SIGN_BEST");
		this.SongNameText.text = musicName;
		this.songscore.text = bestLabel + PlayerPrefs.GetInt(this._data.songName + "_Score", 0).ToString();
		this.Displaylevel(PlayerPrefs.GetInt(this._data.songName + "_Stage", 0));
		this.DisplayBM(this._data.bm);
		this.NewSong.SetActive(true);
		// The new-song marker is hidden when the flag is 0 or was never set.
		if (PlayerPrefs.GetInt(this._data.songName + "_IsNew") == 0)
		{
			this.NewSong.SetActive(false);
		}
	}

	// Token: 0x0600B5A1 RID: 46497 RVA: 0x00374F44 File Offset: 0x00373344
	public void Displaylevel(int level)
	{
		// Every icon is turned off first, because cell views are reused between rows.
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
		// Levels 0 to 3 show stars and levels 4 to 6 show crowns; the level within each range sets
		// how many are lit. Any other value shows nothing.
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

	// Token: 0x0600B5A2 RID: 46498 RVA: 0x003751F4 File Offset: 0x003735F4
	public void DisplayBM(string di)
	{
		// Every child is hidden first, so a reused cell shows only one marker.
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
			// Any value that is not recognised falls back to the di4 marker.
			this.BMerfab_di4.SetActive(true);
		}
	}

	// Token: 0x0600B5A3 RID: 46499 RVA: 0x00377682 File Offset: 0x00375A82
	public void CellButton_OnClick()
	{
		if (this.cellButtonClicked != null)
		{
			this.cellButtonClicked(this._data.songName);
		}
	}
}
