// Stand-in for NGUI's UIGrid: lays out its active children in rows or columns of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    // Horizontal: children go left to right, then wrap to a new row below; Vertical: top to
    // bottom, then a new column to the right. maxPerLine 0 means one line without wrapping.
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    // Order children by name (ordinal) instead of by their order under the grid.
    public bool sorted = false;

    // Cell (column i, row j) is at localPosition (i * cellWidth, -j * cellHeight); z is kept.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) list.Add(child);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
                t.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, z);
            else
                t.localPosition = new Vector3(cellWidth * y, 0f - cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
