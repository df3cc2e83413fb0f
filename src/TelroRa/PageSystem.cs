using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TelroRa;

// This is a new system that lets the user create pages that can be added to a MenuButton
// Create the PageSystem first, then its pages, then Finish() when all pages are created
public class Page
{
    // Page itself
    public Transform page;

    private PageSystem pageSystem;

    // All buttons on the page
    public List<ButtonBase> buttons = new();

    public Page(PageSystem system, Transform parent)
    {
        // Adds the page to the system to later call
        (pageSystem = system).Add(this);

        // Copy the ShortcutMenu page
        Transform vanillaPage = GameObject.Find("/UserInterface").transform.Find("QuickMenu/ShortcutMenu");

        // Intantiate under the parented menu
        page = Object.Instantiate(vanillaPage, system.parentedMenu.currentPage);
        page.localPosition = Vector3.zero;
        // Hidden until the system cycles to it
        page.gameObject.SetActive(false);

        // Remove the buttons on the ShortcutMenu
        foreach (var child in page) { Object.Destroy(child.Cast<Transform>().gameObject); }
    }
    
    // Add a button to the list for organization
    public void Add(ButtonBase btn) { buttons.Add(btn); }

    // Buttons are all over the place when instantiated altogether, lets add some order to them
    public void SortButtons()
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            ButtonBase button = buttons[i];

            // four buttons per row: x is the column, y is the row
            button.SetPosition(i % 4, i / 4);
        }
    }
}

public class PageSystem
{
    public Page selectedPage;
    public Transform pageHolder;

    public NestedMenuButton parentedMenu;

    public Transform elements;

    // do not edit, used to cycle thru list
    public List<Page> pages = new();
    public int currentIndex = 0;
    public int previousIndex = -1;
    
    // how our pages flow
    public enum Direction { Up, Down }

    public PageSystem(NestedMenuButton menu)
    {
        parentedMenu = menu;
        ButtonManager.pages.Add(menu.currentPage.gameObject);
        
        // holds the page controls
        elements = new GameObject {
            name = "Elements",
            transform = { parent = menu.currentPage,
                localPosition = Vector3.zero, localRotation = Quaternion.identity, localScale = Vector3.one }
        }.transform;

        pageHolder = new GameObject
        {
            name = "Page Holder",
            transform = { parent = elements.parent, // spawned on the category
                localPosition = Vector3.zero, localRotation = Quaternion.identity, localScale = Vector3.one }
        }.transform;
          
        // instantiate page up and set its tooltip
        Button pageUp = Object.Instantiate(GameObject.Find("/UserInterface").transform.Find("QuickMenu/EmojiMenu/PageUp"), elements).GetComponent<Button>();
        pageUp.transform.localPosition = new Vector3(1050f, 1470f, 0f);
        pageUp.onClick = new Button.ButtonClickedEvent();
        pageUp.onClick.AddListener(new Action(() =>
        {
            if (currentIndex >= pages.Count - 1) CyclePage(0);
            else CyclePage(currentIndex + 1);
        }));
        pageUp.GetComponent<UiTooltip>().field_Public_String_1 = pageUp.GetComponent<UiTooltip>().field_Public_String_0 = "Page Up";
        
        // instantiate page down and set its tooltip
        Button pageDown = Object.Instantiate(GameObject.Find("/UserInterface").transform.Find("QuickMenu/EmojiMenu/PageDown"), elements).GetComponent<Button>();
        pageDown.transform.localPosition = new Vector3(1050f, 1050f, 0f);
        pageDown.onClick = new Button.ButtonClickedEvent();
        pageDown.onClick.AddListener(new Action(() =>
        {
            if (currentIndex <= 0) CyclePage(pages.Count - 1);
            else CyclePage(currentIndex - 1);
        }));
        pageDown.GetComponent<UiTooltip>().field_Public_String_1 = pageDown.GetComponent<UiTooltip>().field_Public_String_0 = "Page Down";

        // move the back button into the elements
        menu.backButton.transform.parent = elements;
    }

    /// <summary>
    /// Add a page to the system to be cycled to later
    /// </summary>
    public void Add(Page page) { pages.Add(page); }

    private void CyclePage(int index)
    {
        // no page or user requested the same page, or we couldn't find the next page
        if (!pages.Any() || index == previousIndex || pages[index] == null)
            return;

        // first time openning or we need to "cycle" to a new page
        currentIndex = index;
            
        selectedPage = pages[currentIndex];
        selectedPage.page.gameObject.SetActive(true);
        
        // the first time there is no previous page to turn off
        if (previousIndex != -1) pages[previousIndex].page.gameObject.SetActive(false);
        
        
        // Toggled on and/or updated.
        previousIndex = currentIndex;
    }

    // setup events
    public void Finish()
    {
        // no pages mean no events to add
        if (!pages.Any()) return;
        
        CyclePage(0);
        
        // hide the page elements when a button opens its own menu,
        // show them again when the user goes back
        foreach (ButtonBase btn in pages.SelectMany(p => p.buttons).Where(btn => btn.backButton != null))
        {
            btn.buttonComponent.onClick.AddListener(new Action(() => elements.gameObject.SetActive(false)));
            btn.backButton.onClick.AddListener(new Action(() => elements.gameObject.SetActive(true)));
        }
        
        // we want to enable them when the user clicks on the parented MenuButton
        // we also want to enable the selected subpage
        parentedMenu.buttonComponent.onClick.AddListener(new Action(() =>
        {
            selectedPage?.page.gameObject.SetActive(true);
            elements.gameObject.SetActive(true);
        }));
    }
    
    // Reset pages
    public void Reset()
    {
        foreach (Page page in pages)
        {
            foreach (ButtonBase btn in page.buttons)
            {
                Object.Destroy(btn.buttonObject);
            }
            page.buttons.Clear();
            Object.Destroy(page.page.gameObject);
        }
        pages.Clear();
        selectedPage = null;
        currentIndex = 0;
        previousIndex = -1;
    }
}
