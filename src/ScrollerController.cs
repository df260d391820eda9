/*
 * Supplies an EnhancedScroller with song store cells: the count comes from DataManager's sorted
 * song dictionary, and every cell is 240 units tall. A cell's buy button calls back here with a
 * song name. If the diamonds saved in PlayerPrefs cover the price, they are spent, AudioManager
 * buys the song, the scroller reloads slightly above its old position and MyScroller adds the
 * song. LeftBuySong stores the scroll position, and ChooseBuySong reloads at it.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    private SongStoreData songStoreData;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellViewPrefab;
    private float cellSize;
    public Text diamondtext;
    public MyScrollerController MyScroller;
    public float LastScrollerPosition;
    public float originalcell;
    public bool isstart;

    private List<SongStoreData> MysongList = new List<SongStoreData>();

    private void Awake()
    {
        // The delegate must be set before the first ReloadData in Start, because the scroller asks
        // it for cell counts, sizes and views.
        scroller.Delegate = this;
        cellSize = 240;

        Debug.Log(cellSize + "cellSize");
    }

    // Use this for initialization
    private void Start()
    {
        SortSong();

        scroller.ReloadData();

        isstart = true;
    }

    private void OnEnable()
    {
    }

    private void Update()
    {
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return Singleton<DataManager>.Instance.SongsDic.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The cell prefab must carry a MysongCellView component. Otherwise the as-cast yields null and
        // the next line throws NullReferenceException.
        MysongCellView cellView = scroller.GetCellView(cellViewPrefab) as MysongCellView;
        cellView.SetData(MysongList[dataIndex], cellSize);
        cellView.cellButtonClicked = CellButtonDataIntegerClicked;
        return cellView;
    }

    private void CellButtonDataIntegerClicked(string songname)
    {
        var MyDiamond = PlayerPrefs.GetInt("Diamond");
        // The indexer throws KeyNotFoundException for a name missing from SongStoreDict. The <=
        // test accepts an exact balance, so 50 diamonds buying a 50-diamond song leaves 0.
        if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[songname].varInt <= MyDiamond)
        {
            MyDiamond -= Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[songname].varInt;
            PlayerPrefs.SetInt("Diamond", MyDiamond);
            diamondtext.text = MyDiamond.ToString();
            Singleton<AudioManager>.Instance.BuyMusic(songname);

            // The offset is a third of one cell's share of the normalized range. With 20 songs it
            // is 1/(20 × 3) = 1/60, about 0.0167.
            originalcell = 1f / (Singleton<DataManager>.Instance.SongsDic.Count * 3f);

            SortSong();

            LastScrollerPosition = scroller.NormalizedScrollPosition;

            // The current position minus that offset is passed to ReloadData, so the reloaded list
            // starts slightly above where it was.
            LastScrollerPosition = LastScrollerPosition - originalcell;

            scroller.ReloadData(LastScrollerPosition);

            MyScroller.AddMySong();
        }
        else
        {
            Singleton<PromptPanel>.Instance.ShowPromptingframe(EvroLio.Localization.Get("IDS_MESSAGE_BUG_HC_NOT_ENOUGH"));
        }
    }

    private void SortSong()
    {
        MysongList.Clear();
        foreach (var item in Singleton<DataManager>.Instance.SongsDic)
        {
            MysongList.Add(item.Value);
        }
    }

    public void ChooseBuySong()
    {
        SortSong();

        scroller.ReloadData(LastScrollerPosition);
    }

    public void LeftBuySong()
    {
        // Before Start has run, 0 is stored, so the next ChooseBuySong reloads at the top.
        if (isstart)
        {
            LastScrollerPosition = scroller.NormalizedScrollPosition;
        }
        else
        {
            LastScrollerPosition = 0;
        }
    }
}
