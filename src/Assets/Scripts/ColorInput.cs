/*
 * Confirms or cancels the color editor for the selected block. Confirming stores a label and an
 * RGB color, updates that block's selector button and writes both palette lists to disk. Either
 * way, the fields then reset and the panel hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorInput : MonoBehaviour
{
    public InputField red;
    public InputField green;
    public InputField blue;
    public InputField color;

    public void Yes()
    {
        // With no label typed, the label becomes the decimal fields in hex, e.g. 255, 128, 0 gives
        // "#FF8000". A typed label is kept, while the color still comes from the three fields.
        if (color.text == "")
        {
            color.text = string.Format("#{0:X2}{1:X2}{2:X2}", System.Convert.ToInt32(red.text), System.Convert.ToInt32(green.text), System.Convert.ToInt32(blue.text));
        }

        MapController.mapBlock[MapController.currentBlock] = color.text;
        MapController.blockColor[MapController.currentBlock] = new Color(System.Convert.ToInt32(red.text) / 255.0f, System.Convert.ToInt32(green.text) / 255.0f, System.Convert.ToInt32(blue.text) / 255.0f);

        // Selector buttons are named by their block index, so Find locates the one for the current
        // block.
        var colorSelect = transform.parent.GetComponent<MapController>().colorSelectContainer.transform.Find(string.Format("{0}", MapController.currentBlock)).GetComponent<Button>();

        colorSelect.GetComponentInChildren<Text>().text = MapController.mapBlock[MapController.currentBlock];
        colorSelect.GetComponent<Image>().color = MapController.blockColor[MapController.currentBlock];

        MapController.SaveColor();

        No();
    }

    public void No()
    {
        red.text = "0";
        green.text = "0";
        blue.text = "0";
        color.text = "";
        gameObject.SetActive(false);
    }
}
