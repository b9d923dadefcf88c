// Stand-in for the Tiled map loader plug-in that MapManager uses, which can't be had here: it reads
// a Tiled map (XML, CSV layer data) from Resources and gives the tile number at a cell.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class TMELoader : MonoBehaviour
{
    private readonly List<int[]> layers = new List<int[]>();
    private int width;

    public void Loader(string path)
    {
        XElement map = XDocument.Parse(Resources.Load<TextAsset>(path).text).Root;
        width = (int)map.Attribute("width");
        layers.Clear();
        foreach (XElement layer in map.Elements("layer"))
            layers.Add(layer.Element("data").Value.Split(',').Select(n => int.Parse(n.Trim())).ToArray());
    }

    /// <summary>The tile number of layer at (x, y), 0 for an empty cell.</summary>
    public int GetMapTip(int layer, int x, int y) => layers[layer][y * width + x];
}
