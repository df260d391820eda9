/*
 * Checks the table parser on one hand-written SongSingle row, and checks that the FCJson decoder
 * keeps key order and number types.
 */
using System.Collections;
using System.Globalization;
using EvroLio.Utils;
using Xunit;

namespace Game.Tests
{
	public class DataTableTests
	{
		[Fact]
		public void SongSingleRowSplitsSpeedAndBoxStringsAndKeepsIntsApart()
		{
			var table = new SongSingleList();
			// On a device whose culture writes a decimal comma.
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				table.ParseRawManual("{\"1\":{\"songName\":\"Canon\",\"speed\":\"0,10,1.5,3|11,20,2,4\",\"boxPlatform\":\"1,5|8,12\"," +
					"\"platformNeed1\":1,\"platformNeed2\":2,\"platformNeed3\":3,\"platformNeed4\":4,\"platformNeed5\":5,\"platformNeed6\":6}}");
			}
			finally
			{
				// The culture is restored in finally even if parsing throws, so later code keeps
				// its culture.
				CultureInfo.CurrentCulture = culture;
			}
			table.InitData();

			// "0,10,1.5,3|11,20,2,4" splits on '|' into two entries, and fields 1, 3 and 4 are
			// start, speed and distance. Entry 0 thus has speed 1.5, and entry 1 starts at 11 with
			// distance 4.
			SongSingleData row = table.SongSingleDict["Canon"];
			Assert.Equal(2, row.speed.Count);
			Assert.Equal(11, row.speed[1].StartID);
			Assert.Equal(1.5f, row.speed[0].Speed);
			Assert.Equal(4f, row.speed[1].Distance);
			Assert.Equal(8, row.boxPlatform[1].StartID);
			Assert.Equal(6, row.platformNeed6);
		}

		[Fact]
		public void JsonKeepsFileOrderAndTellsIntFromFloat()
		{
			// ValueList follows the text's order, so index 0 is b's object and index 1 is a's
			// array. Whole numbers decode as int and fractions as float.
			var decoded = (JsonHashtable)FCJson.jsonDecode("{\"b\":{\"intValue\":3,\"floatValue\":0.5},\"a\":[1,\"x\"]}");
			Assert.IsType<JsonHashtable>(decoded.ValueList[0]);
			Assert.IsType<ArrayList>(decoded.ValueList[1]);
			var row = (Hashtable)decoded["b"];
			Assert.IsType<int>(row["intValue"]);
			Assert.IsType<float>(row["floatValue"]);
		}
	}
}
