/*
 * Drives one block selector button: ChangeColor makes its block current and moves the disabled,
 * selected state to it, and a double click opens the color editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ColorSelectController : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.clickCount == 2)
        {
            transform.parent.parent.GetComponent<MapController>().colorInputPanel.SetActive(true);
        }
    }

    public void ChangeColor()
    {
        var count = MapController.mapBlock.Count;
        var colorSelectList = transform.parent;

        // Assumes the selectors are the last mapBlock.Count children; with 8 children and 6
        // blocks, block 3's button is child 5.
        colorSelectList.GetChild(colorSelectList.childCount - count + MapController.currentBlock).GetComponent<Button>().interactable = true;
        gameObject.GetComponent<Button>().interactable = false;

        MapController.currentBlock = System.Convert.ToInt32(transform.name);
    }
}
