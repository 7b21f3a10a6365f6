/*
 * A press on a grid cell, or entering it while the mouse is held, writes the current block index
 * into the shared map and recolors the cell to that block's color.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockManager : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler
{
    /// <summary>
    /// Row and column of this cell in MapController.map, assigned when the grid is built.
    /// </summary>
    public int[] position;

    public void OnPointerDown(PointerEventData eventData)
    {
        MapController.map[position[0], position[1]] = MapController.currentBlock;
        transform.GetComponent<UnityEngine.UI.RawImage>().color = MapController.blockColor[MapController.currentBlock];
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (MapController.isPressed)
        {
            MapController.map[position[0], position[1]] = MapController.currentBlock;
            transform.GetComponent<UnityEngine.UI.RawImage>().color = MapController.blockColor[MapController.currentBlock];
        }
    }
}
