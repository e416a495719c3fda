using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start's export command writes the tables in their binary form; read back as XMLSingleton's
// binary path reads them, they hold the rows of the XML tables.
public class ExportTests
{
	/// <summary>
	/// The file is EXPORT_PATH + table name + EXPORT_EXTENSION. T must have the same shape the
	/// exporter wrote, or the unpack fails.
	/// </summary>
	static T Exported<T>(string name)
	{
		byte[] bytes = File.ReadAllBytes(XMLExporter.EXPORT_PATH + name + XMLExporter.EXPORT_EXTENSION);
		return new MsgPack.ObjectPacker().Unpack<T>(bytes);
	}

	[Fact]
	public void ExportedTablesUnpackToTheRowsOfTheXmlTables()
	{
		Host.Reset();
		try
		{
			Assert.True(Export.Run());
			Assert.Equal(Application.dataPath + "/Resources/XMLExport/", XMLExporter.EXPORT_PATH);
			Dictionary<int, ItemData> items = Exported<Dictionary<int, ItemData>>(XMLSingleton.DATA_NAME_ITEM);
			List<StageData> stages = Exported<List<StageData>>(XMLSingleton.DATA_NAME_MONREGEN);
			Dictionary<uint, newTutorialData> steps = Exported<Dictionary<uint, newTutorialData>>(XMLSingleton.DATA_NAME_TUTORIAL);

			// the tables as the game loads them from its XML
			bool loaded = false;
			// The side to compare against is loaded by the game's own XML coroutine, with a limit
			// of 10 s.
			XMLSingleton tables = Singleton<XMLSingleton>.Instance;
			tables.StartCoroutine(tables.DownloadXML(() => loaded = true));
			Assert.True(Host.RunUntil(() => loaded, 10f));

			Assert.NotEmpty(tables.dic_ItemData);
			Assert.Equal(tables.dic_ItemData.Keys, items.Keys);
			foreach (KeyValuePair<int, ItemData> item in tables.dic_ItemData)
			{
				Assert.Equal(item.Value.name, items[item.Key].name);
				Assert.Equal(item.Value.buyMoney, items[item.Key].buyMoney);
			}

			Assert.NotEmpty(tables.MRT_List);
			// Rows are compared by position, so the export must keep the XML's row order.
			Assert.Equal(tables.MRT_List.Count, stages.Count);
			for (int i = 0; i < stages.Count; i++)
			{
				Assert.Equal(tables.MRT_List[i].MRT_Index, stages[i].MRT_Index);
				// The first monster index of each stage samples the nested data, not just the key.
				Assert.Equal(tables.MRT_List[i].getMonIndex(0, 0), stages[i].getMonIndex(0, 0));
			}

			Assert.NotEmpty(tables.dic_NewTutorial);
			Assert.Equal(tables.dic_NewTutorial.Keys, steps.Keys);
			foreach (KeyValuePair<uint, newTutorialData> step in tables.dic_NewTutorial)
				Assert.Equal(step.Value.message, steps[step.Key].message);
		}
		finally
		{
			// readType is static. It is put back to local XML even when an assertion fails, so
			// later tests read their tables the same way.
			XMLSingleton.readType = TABLE_READ_TYPE.LOCAL_XML;
		}
	}
}
