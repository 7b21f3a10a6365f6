// Stand-in for the Unity player: builds the editor's scene with the scripts' own classes, calls Start once, then
// turns each line of standard input into one gesture followed by one frame, and prints what the screen shows (README).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

Application.dataPath = args[0];
var canvas = new GameObject("Canvas");
var controller = canvas.AddComponent<MapController>();
var buttons = new Dictionary<string, (Button button, Component target)>();
var fields = new Dictionary<string, InputField>();

var menu = Make("Menu", canvas);
controller.dropdown = Make("Dropdown", menu).AddComponent<Dropdown>();
AddButton("Enter", menu, controller);

var side = controller.colorSelectContainer = Make("SidePanel", canvas);
foreach (var name in new[] { "AddTop", "AddRight", "AddBottom", "AddLeft", "RemoveTop", "RemoveRight", "RemoveBottom", "RemoveLeft" })
{
    AddButton(name, side, controller);
}
controller.inputField = AddField("name", side, "");
side.SetActive(false);

var map = controller.mapContainer = Make("Map", canvas);
map.SetActive(false);

var panel = controller.colorInputPanel = Make("ColorPanel", canvas);
var colorInput = panel.AddComponent<ColorInput>();
colorInput.red = AddField("red", panel, "0");
colorInput.green = AddField("green", panel, "0");
colorInput.blue = AddField("blue", panel, "0");
colorInput.color = AddField("color", panel, "");
AddButton("Yes", panel, colorInput);
AddButton("No", panel, colorInput);
panel.SetActive(false);

var colorSelect = Make("colorSelect", null);
colorSelect.AddComponent<Image>();
controller.colorSelect = colorSelect.AddComponent<Button>();
colorSelect.AddComponent<ColorSelectController>();
Make("Text", colorSelect).AddComponent<Text>();

var block = Make("block", null);
Resources.assets["block"] = block.AddComponent<RawImage>();
block.AddComponent<BlockManager>();

var running = true;
Application.quitting += () => running = false;
controller.SendMessage("Start");

string line;
while (running && (line = Console.ReadLine()) != null)
{
    try
    {
        if (!Gesture(line.Split(' ', 3))) Console.WriteLine("nothing on screen for: " + line);
        controller.SendMessage("Update");
    }
    catch (Exception e)
    {
        Console.WriteLine(e.GetBaseException().Message);
    }
    Input.down.Clear();
    Input.up.Clear();
}

GameObject Make(string name, GameObject parent)
{
    var made = new GameObject(name);
    made.transform.parent = parent?.transform;
    return made;
}

void AddButton(string name, GameObject parent, Component target)
{
    buttons[name] = (Make(name, parent).AddComponent<Button>(), target);
}

InputField AddField(string name, GameObject parent, string text)
{
    var field = fields[name] = Make(name, parent).AddComponent<InputField>();
    field.text = text;
    return field;
}

bool Shown(Transform transform) => transform == null || (transform.gameObject.activeSelf && Shown(transform.parent));

string Hex(Color color) => string.Format("#{0:X2}{1:X2}{2:X2}", (int)Math.Round(color.r * 255), (int)Math.Round(color.g * 255), (int)Math.Round(color.b * 255));

bool Gesture(string[] words)
{
    switch (words[0])
    {
        case "pick":
            var entry = int.Parse(words[1]);
            if (!Shown(menu.transform) || entry >= controller.dropdown.options.Count) return false;
            controller.dropdown.value = entry;
            return true;
        case "click":
            if (!buttons.TryGetValue(words[1], out var clicked) || !Shown(clicked.button.transform) || !clicked.button.interactable) return false;
            clicked.target.SendMessage(words[1]);
            return true;
        case "color":
            var palette = side.transform.Find(words[1])?.GetComponent<ColorSelectController>();
            if (palette == null || !Shown(palette.transform)) return false;
            var clicks = words.Length > 2 ? int.Parse(words[2]) : 1;
            for (var click = 1; click <= clicks; click++)
            {
                if (palette.GetComponent<Button>().interactable) palette.ChangeColor();
                palette.OnPointerClick(new PointerEventData { clickCount = click });
            }
            return true;
        case "type":
            if (!fields.TryGetValue(words[1], out var field) || !Shown(field.transform)) return false;
            field.text = words.Length > 2 ? words[2] : "";
            field.isFocused = false;
            return true;
        case "down":
        case "over":
            var row = int.Parse(words[1]);
            var column = int.Parse(words[2]);
            foreach (Transform child in map.transform)
            {
                var pointed = child.GetComponent<BlockManager>();
                if (!Shown(child) || pointed.position[0] != row || pointed.position[1] != column) continue;
                if (words[0] == "over")
                {
                    pointed.OnPointerEnter(new PointerEventData());
                }
                else
                {
                    pointed.OnPointerDown(new PointerEventData());
                    Input.down.Add(KeyCode.Mouse0);
                }
                return true;
            }
            return false;
        case "up":
            Input.up.Add(KeyCode.Mouse0);
            return true;
        case "key":
            Input.down.Add(Enum.Parse<KeyCode>(words[1]));
            return true;
        case "show":
            Show();
            return true;
    }
    return false;
}

void Show()
{
    if (Shown(menu.transform))
    {
        for (var i = 0; i < controller.dropdown.options.Count; i++)
        {
            Console.WriteLine("menu {0}: {1}{2}", i, controller.dropdown.options[i].text, i == controller.dropdown.value ? " (picked)" : "");
        }
    }
    if (Shown(side.transform))
    {
        Console.WriteLine("name: " + controller.inputField.text);
        foreach (Transform child in side.transform)
        {
            if (child.GetComponent<ColorSelectController>() == null) continue;
            Console.WriteLine("palette {0}: {1} {2}{3}", child.name, child.GetComponentInChildren<Text>().text, Hex(child.GetComponent<Image>().color), child.GetComponent<Button>().interactable ? "" : " (current)");
        }
    }
    if (Shown(map.transform))
    {
        Console.Write("grid:");
        foreach (Transform child in map.transform)
        {
            Console.Write((child.GetComponent<BlockManager>().position[1] == 0 ? "\n" : " ") + Hex(child.GetComponent<RawImage>().color));
        }
        Console.WriteLine();
    }
    if (Shown(panel.transform))
    {
        Console.WriteLine("colour panel: red {0}, green {1}, blue {2}, color {3}", colorInput.red.text, colorInput.green.text, colorInput.blue.text, colorInput.color.text);
    }
}
