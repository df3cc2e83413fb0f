using System;
using ItemOrbitStandalone;
using UnhollowerRuntimeLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TelroRa;

// A copy of the user volume slider, Added to have more control over it.
// Can control text based on users preference
public class SliderBase
{
    public GameObject slider;
    
    public UnityEngine.UI.Slider sliderComp;
    private Text sliderTextComp;
    
    // gamebjects we want to target to insert our objects into
    GameObject shortcutMenu;
    GameObject userInteractMenu;

    public float value;
    private MenuType type;

    // Load our new slider
    protected void InstantiateNewSlider(float min, float max, float defaultValue, MenuType menuType, bool percent, bool whole, string label)
    {
        type = menuType;
        // The template is the user volume slider. All copies share its child layout, including
        // VolumeNumberText.
        Transform uiSlider = GameObject.Find("/UserInterface").transform.Find("QuickMenu/UserInteractMenu/User Volume/VolumeSlider");
            
        shortcutMenu = GameObject.Find("/UserInterface").transform.Find("QuickMenu/ShortcutMenu").gameObject;
        // UserInteractMenu is found as a sibling of ShortcutMenu under QuickMenu.
        userInteractMenu = shortcutMenu.transform.parent.Find("UserInteractMenu").gameObject;
            
        // determine our menu we are instantiating to
        Transform currentPage = type == MenuType.ShortcutMenu ? shortcutMenu.transform : userInteractMenu.transform;
        
        // instantiate the new slider to our current page based on our menu type
        slider = Object.Instantiate(uiSlider.gameObject, currentPage);
        // The text is stretched by 1.23 further down to roughly undo this 0.77 width. For example,
        // 0.77 × 1.23 ≈ 0.95.
        slider.transform.localScale = new Vector3(0.77f, 1f, 1f); // slightly smaller

        sliderComp = slider.GetComponent<UnityEngine.UI.Slider>();
        // Copied listeners must be cleared before our own are added, or moving the slider would
        // also drive the original's handlers.
        sliderComp.onValueChanged = new UnityEngine.UI.Slider.SliderEvent(); // remove the listeners copied from the original object
        sliderComp.minValue = min;
        sliderComp.maxValue = max;
        sliderComp.wholeNumbers = whole;
        // value records only this starting value. The listeners shown here never update it.
        sliderComp.Set(value = defaultValue); // start the slider at the default value
            
            
        sliderTextComp = slider.transform.Find("Fill Area/VolumeNumberText").GetComponent<Text>();
        sliderTextComp.transform.localScale = new Vector3(1.23f, 1f, 1f);

        // The initial text uses F0 and later updates use F1. Percent is value / max, so default 1
        // with max 10 shows "10" and then "10.0" once moved.
        sliderTextComp.text = (string.IsNullOrEmpty(label) ? "" : label + " | ") + (percent ? $"{defaultValue / max * 100:F0}" : $"{defaultValue:F0}");

        // Update the label and value text when the slider moves
        sliderComp.onValueChanged.AddListener(DelegateSupport.ConvertDelegate<UnityAction<float>>((Action<float>)((f) =>
            {
                // Based on settings
                sliderTextComp.text = (string.IsNullOrEmpty(label) ? "" : label + " | ")
                    + (percent ? $"{f / max * 100:F1}" : f.ToString( whole ? "F0" : "F1"));
            }
            )));
    }
        
    /// <summary>
    /// Assigning transform.parent keeps the world position. SetPosition must run after it to place
    /// the slider in the new parent's local space.
    /// </summary>
    public void SetParent(Transform parent) { slider.transform.parent = parent; }
    public void SetPosition(int x, int y)
    {
        // Columns are 420 units apart, centred on x = 1: x = 0, 1, 2 gives -420, 0, 420. Rows go
        // down 210 from 1580, so y = 1 gives 1370.
        slider.transform.localPosition = new Vector3(-420 + 420 * x, 1580 - 210 * y, 0);
    }
    public void AddAction(Action<float> onValueChanged)
    {
        // Listeners run after the label-updating listener added when the slider was created.
        sliderComp.onValueChanged.AddListener(onValueChanged);
    }
}

public class Slider : SliderBase
{
    // Arrange sliders as you wish
    public Slider(MenuType type, TrustLevel neededLevel, 
        string label, bool showPercent = false, bool wholeNumbers = true,
        int xPos = 0, int yPos = 0, float min = 0f, float max = 10f, float defaultValue = 1f,
        Action<float> onValueChanged = null)
    {
        // When the level is too low, slider and sliderComp stay null.
        if (UserVerificationManager.currentUserTrustLevel < (int)neededLevel)
            return;

        InstantiateNewSlider(min, max, defaultValue, type, showPercent, wholeNumbers, label);
        SetPosition(xPos, yPos);
        AddAction(onValueChanged);
    }

    // Menu Catagory
    public Slider(ButtonBase parent, 
        string label, bool showPercent = false, bool wholeNumbers = true,
        int xPos = 0, int yPos = 0, float min = 0f, float max = 10f, float defaultValue = 1f,
        Action<float> onValueChanged = null)
    {
        // Sliders in a category always use the parent's neededTrust.
        if (UserVerificationManager.currentUserTrustLevel < (int)parent.neededTrust)
            return;

        InstantiateNewSlider(min, max, defaultValue, MenuType.None, showPercent, wholeNumbers, label);
        // Reparenting comes before SetPosition, so the offsets are local to the category page.
        SetParent(parent.currentPage);
        SetPosition(xPos, yPos);
        AddAction(onValueChanged);
    }
}
