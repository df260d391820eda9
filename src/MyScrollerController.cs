using System;
using System.Collections.Generic;
using System.Text;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class MyScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	// Token: 0x0400762D RID: 30253
	public GameManager1 gamemanager;

	// Token: 0x0400762E RID: 30254
	private SongStoreData songStoreData;

	// Token: 0x0400762F RID: 30255
	public EnhancedScroller scroller;

	// Token: 0x04007630 RID: 30256
	public EnhancedScrollerCellView cellViewPrefab;

	// Token: 0x04007631 RID: 30257
	public float cellSize;

	// Token: 0x04007632 RID: 30258
	public float LastScrollerPosition;

	// Token: 0x04007633 RID: 30259
	public bool isstart;

	// Token: 0x04007634 RID: 30260
	private bool ischeck;

	// Token: 0x04007635 RID: 30261
	private List<SongStoreData> MysongList = new List<SongStoreData>();

	// Token: 0x04007636 RID: 30262
	private StringBuilder stringbuilder = new StringBuilder();

	// Token: 0x0600B594 RID: 46484 RVA: 0x00374C68 File Offset: 0x00373068
	private void Awake()
	{
		// The delegate must be set before the scroller asks for its cells.
		this.scroller.Delegate = this;
		this.cellSize = 240f;
	}

	// Token: 0x0600B595 RID: 46485 RVA: 0x00374C7B File Offset: 0x0037107B
	private void Start()
	{
		this.isstart = true;
	}

	// Token: 0x0600B596 RID: 46486 RVA: 0x00374C84 File Offset: 0x00373084
	private void OnEnable()
	{
		this.ischeck = true;
	}

	// Token: 0x0600B597 RID: 46487 RVA: 0x00003E09 File Offset: 0x00002209
	private void Update()
	{
	}

	// Token: 0x0600B598 RID: 46488 RVA: 0x00374C8D File Offset: 0x0037108D
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// The cell count comes from the dictionary, but cells are read from MysongList, so
		// SortSong must refresh the list before each reload.
		return Singleton<DataManager>.Instance.SortMySongDic.Count;
	}

	// Token: 0x0600B599 RID: 46489 RVA: 0x00374C9E File Offset: 0x0037109E
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return this.cellSize;
	}

	// Token: 0x0600B59A RID: 46490 RVA: 0x00374CA8 File Offset: 0x003710A8
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		MysongCellView mysongCellView = scroller.GetCellView(this.cellViewPrefab) as MysongCellView;
		// The cell is indexed by cellIndex within MysongList.
		mysongCellView.SetData(this.MysongList[cellIndex], this.cellSize);
		mysongCellView.cellButtonClicked = new MyCellButtonClickedDelegate(this.CellButtonDataIntegerClicked);
		return mysongCellView;
	}

	// Token: 0x0600B59B RID: 46491 RVA: 0x00025BC7 File Offset: 0x00023FC7
	private void CellButtonDataIntegerClicked(string songname)
	{
		this.gamemanager.SingleModeReStart(songname);
	}

	// Token: 0x0600B59C RID: 46492 RVA: 0x00374CE4 File Offset: 0x003710E4
	private void SortSong()
	{
		this.MysongList.Clear();
		foreach (KeyValuePair<string, SongStoreData> keyValuePair in Singleton<DataManager>.Instance.SortMySongDic)
		{
			this.MysongList.Add(keyValuePair.Value);
		}
	}

	// Token: 0x0600B59D RID: 46493 RVA: 0x00203F21 File Offset: 0x00202321
	public void AddMySong()
	{
		this.SortSong();
		// The list is rebuilt before reloading, so the count and the cell data agree; the old
		// scroll position is kept.
		this.scroller.ReloadData(this.LastScrollerPosition);
	}

	// Token: 0x0600B59E RID: 46494 RVA: 0x00374D58 File Offset: 0x00371158
	public void LeftMySong()
	{
		// Before Start has run, the saved scroll position goes back to the top.
		if (!this.isstart)
		{
			this.LastScrollerPosition = 0f;
			return;
		}
		this.LastScrollerPosition = this.scroller.NormalizedScrollPosition;
		// The songs' "_IsNew" flags are cleared once per enable: OnEnable arms ischeck, and this
		// resets it.
		if (this.ischeck)
		{
			for (int i = 0; i < this.MysongList.Count; i++)
			{
				// One builder is reused for every key, so it is emptied first.
				this.stringbuilder.Remove(0, this.stringbuilder.Length);
				this.stringbuilder.Append(this.MysongList[i].songName);
				this.stringbuilder.Append("_IsNew");
				PlayerPrefs.SetInt(this.stringbuilder.ToString(), 0);
			}
			this.ischeck = false;
		}
	}
}
