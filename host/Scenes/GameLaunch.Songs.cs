// "GameLaunch" song tabs (issue 9): the song cells' parts grouped as their lock and unlock panels show and hide them,
// the panels the Songs and My songs toggles show and hide, and stable names for the list cells so a typed tap reaches a row.
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using frame8.ScrollRectItemsAdapter.Buysong;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] s_LockParts = { "BuyText", "SongNameMiddleText", "SongTypeText", "DiamondPerfab", "PlayPerfab", "ADPerfab", "shardsPerfab", "levelPerfab" };
		static readonly string[] s_UnlockParts = { "songscore", "songstage", "StarGroup", "CrownGroup" };

		static void BuildSongTabs(UICanvas ui)
		{
			// The Open methods leave the other song panel as it is: each of these toggles shows and hides its own.
			ui.Song_Android.onValueChanged.AddPersistentListener(ui.UISong, "SetActive");
			ui.MySong.onValueChanged.AddPersistentListener(ui.UIMySong, "SetActive");
			GroupParts(ui.SongScroller.rowCellViewPrefab);
			GroupParts(ui.MyScroller.cellViewPrefab);
			GroupParts(ui.scroller.Parameters.itemPrefab.GetComponent<SongRowCellView>());
			// Store items start expanded (ClientItemViewsHolder: expanded, rows 240 when collapsed, twice that open).
			ui.scroller.Parameters.itemPrefab.sizeDelta = new Vector2(1080f, 480f);
			ui.scroller.gameObject.AddComponent<CellNames>();
		}

		/// <summary>Moves a song cell's parts under the panel that shows them: price parts under LockPanel, best score and
		/// stars under UnLockPanel, stars and crowns under their groups, the disabled badge then the frame last in the badge panel.</summary>
		static void GroupParts(Component cell)
		{
			Under(cell, "LockPanel", s_LockParts);
			Under(cell, "UnLockPanel", s_UnlockParts);
			Under(cell, "StarGroup", "Star1", "Star2", "Star3", "StarGray1", "StarGray2", "StarGray3");
			Under(cell, "CrownGroup", "Crown1", "Crown2", "Crown3", "CrownGray1", "CrownGray2", "CrownGray3");
			Under(cell, "BMPanel", "BMerfab_di_Disable");
			if (Part(cell, "BMPanel") != null)
				Img("Frame", Part(cell, "BMPanel").transform); // the badge frame, last: the song rows never hide it
		}

		static void Under(Component cell, string panel, params string[] parts)
		{
			GameObject parent = Part(cell, panel);
			if (parent != null)
				foreach (string name in parts)
					if (Part(cell, name) != null)
						Part(cell, name).transform.SetParent(parent.transform, false);
		}

		static GameObject Part(Component cell, string field)
		{
			object value = cell.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public)?.GetValue(cell);
			return value is Component c ? c.gameObject : value as GameObject;
		}
	}

	/// <summary>
	/// The host's names for a list's cells: each shown cell is named after its prefab and data index ("Row 3"), hidden
	/// ones after the prefab only (store items: "Item 3"), so `tap .../Container/Row 3/Button` reaches that row.
	/// </summary>
	public class CellNames : MonoBehaviour
	{
		void LateUpdate()
		{
			EnhancedScroller list = GetComponent<EnhancedScroller>();
			if (list != null)
				foreach (Transform t in list.Container)
				{
					EnhancedScrollerCellView cell = t.GetComponent<EnhancedScrollerCellView>();
					if (cell != null)
						t.name = Base(t.name) + (cell.active ? " " + cell.dataIndex : string.Empty);
				}
			ScrollerControllerNew store = GetComponent<ScrollerControllerNew>();
			if (store != null && store.Parameters.content != null)
				foreach (Transform t in store.Parameters.content)
					t.name = "Item";
			for (int i = 0; store != null && i < store.VisibleItemsCount; i++)
				store.GetItemViewsHolder(i).root.name = "Item " + store.GetItemViewsHolder(i).ItemIndex;
		}

		static string Base(string name)
		{
			int cut = name.IndexOfAny(new[] { '(', ' ' });
			return cut > 0 ? name.Substring(0, cut) : name;
		}
	}
}
