/*
 * Holds inspector references to a ball's renderers and to a table's store images and pattern
 * objects; the class has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SharingView : MonoBehaviour {

    public Renderer ballBase;
    public SpriteRenderer outline;
    public SpriteRenderer shade;
    public SpriteRenderer highlight;

    public Image gradientTableStore;
    public Image highlightTableStore;
    public Image borderTableStore;
    public Image shadingTableStore;

    public List<GameObject> patternsTable;
}
