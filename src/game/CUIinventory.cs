/*
 * Shows inventory items as a row of UI cells, one cell per item name, with a count and a flash
 * when that count changes. Start builds a cell record for each child of inventory_panel except the
 * last two. addInventoryObject then raises the count of a matching cell or fills the first empty
 * one, and removeInventoryObject lowers the count and frees the cell once it reaches zero.
 */
using game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace game
{
    public class CUIinventory : MonoBehaviour
    {
        // Singleton
        public static CUIinventory Instance { get; private set; }

        /// <summary>
        /// Instance points to the last enabled copy.
        /// </summary>
        void OnEnable()
        {
            Instance = this;
        }


        // inventory ui cells
        List<CInventoryUIObject> inventoryUI_list = new List<CInventoryUIObject>();
        public GameObject inventory_panel;
        // Use this for initialization
        void Start()
        {
            // The last two children of the panel are not treated as cells and are skipped.
            for (int i = 0; i < inventory_panel.transform.childCount - 2; i++ )
            {
                Transform inventory_cell = inventory_panel.transform.GetChild(i);
                CInventoryUIObject obj = new CInventoryUIObject();
                obj.base_image = inventory_cell.gameObject.GetComponent<Image>();
                obj.icon_image = CommonIncludes.getChildGameObject(inventory_cell.gameObject, "icon").GetComponent<Image>();
                obj.count_text = CommonIncludes.getChildGameObject(inventory_cell.gameObject, "text").GetComponent<Text>();
                obj.flash = CommonIncludes.getChildGameObject(inventory_cell.gameObject, "flash").GetComponent<ParticleSystem>();
                inventoryUI_list.Add(obj);
            }

            foreach (CInventoryUIObject obj in inventoryUI_list)
            {
                // Cells start hidden; a cell is shown only once an item fills it.
                if (obj.icon_image)
                {
                    obj.base_image.gameObject.SetActive(false);
                }
            }
        }

        public void addInventoryObject(string _name, int _count)
        {
            // check duplicate
            foreach (CInventoryUIObject obj in inventoryUI_list)
            {
                // An item that is already shown only gets its count raised; no second cell is
                // used.
                if (obj.name == _name)
                {
                    obj.count += _count;
                    obj.count_text.text = obj.count.ToString();
                    obj.showFlash();
                    return;
                }
            }

            // The icon is loaded from Resources by the item name; without such a sprite the item
            // is not shown at all.
            Sprite sprite = Resources.Load<Sprite>(_name);
            if (sprite != null)
            {
                foreach (CInventoryUIObject obj in inventoryUI_list)
                {
                    // An empty name marks a free cell. When every cell is taken, the item is not
                    // shown.
                    if (obj.name == string.Empty)
                    {
                        obj.name = _name;
                        obj.count = _count;
                        obj.icon_image.sprite = sprite;
                        obj.count_text.text = obj.count.ToString();
                        obj.base_image.gameObject.SetActive(true);
                        obj.showFlash();
                        return;
                    }
                }
            }
        }
        public void removeInventoryObject(string _name, int _count)
        {
            // find object
            foreach (CInventoryUIObject obj in inventoryUI_list)
            {
                // A name with no cell is ignored.
                if (obj.name == _name)
                {
                    obj.count -= _count;
                    // Counts at or below zero are clamped to 0, and the cell is hidden and freed
                    // for another item; its text is left as is because the cell is hidden.
                    if (obj.count <= 0)
                    { 
                        obj.count = 0;
                        obj.name = string.Empty;
                        obj.base_image.gameObject.SetActive(false);
                    }
                    else
                    {
                        obj.count_text.text = obj.count.ToString();
                    }
                    return;
                }
            }
        }
    }
}
