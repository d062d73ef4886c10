/*
 * Base class for a hover panel of item images with a tooltip. Subclasses register named groups
 * with AddGroup and then call PanelAwake. PanelAwake fills each group with the Images under the
 * child of that name, finds the Tip child and its Texts, hides the tip, and keeps the first group
 * as Items for hit-testing. The mouse callbacks then route hover, click and exit to the Panel*
 * hooks, which subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace game{
	public abstract class ItemsPanel : MonoBehaviour {
		private List<KeyValuePair<string, List<Image>>> GroupsAndNames = new List<KeyValuePair<string, List<Image>>>();
		
		protected List<Text> TipTexts = new List<Text>();

		public float itemSize;

		protected bool isFirstEnable = true;

		protected List <Image> Items;
		protected GameObject Tip;
		
		int lastIndex;
		
		
		protected void AddGroup(string name, List <Image> group)
		{
			GroupsAndNames.Add(new KeyValuePair <string, List <Image>>(name, group));
		}
		
		protected void PanelAwake()
		{
			foreach(KeyValuePair<string, List <Image>> group in GroupsAndNames  )
			{			
				GameObject groupRoot = CommonIncludes.getChildGameObject(gameObject,group.Key);
				if(groupRoot != null)
					group.Value.AddRange(groupRoot.GetComponentsInChildren <Image>());
			}
			
			GameObject tipObject =  CommonIncludes.getChildGameObject(gameObject,"Tip");
			Tip = tipObject.gameObject;
			TipTexts.AddRange(tipObject.GetComponentsInChildren <Text>());
			
			OnMouseExit();
			
			
			if(GroupsAndNames.Count > 0)
				Items = GroupsAndNames[0].Value;
			
			GroupsAndNames.Clear();
		}
		
		/// <summary>
		/// The first enable is skipped, so PanelOnEnable first runs from Start; every later enable
		/// calls it directly.
		/// </summary>
		void OnEnable(){
			if(isFirstEnable)
				return;
			PanelOnEnable();
		}
		
		void Start()
		{
			transform.localPosition = new Vector3(0,0,-0.1f);
			isFirstEnable = false;
			PanelOnEnable();
		}

		void OnMouseOver()
		{
			if (CLevelController.Instance && CLevelController.Instance.isUIPanelVisible()) {
				return ;
			}
			Vector2 point = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			for(int i = 0; i<Items.Count; ++i)
			{
				Image item = Items[i];
				
				Vector2 itemPoint = (Vector2)item.transform.position;
				
				// itemSize is compared with a squared distance, so it works as a squared radius in
				// world units. The first item within that radius wins.
				if((itemPoint - point).sqrMagnitude < itemSize)
				{
					if(Input.GetKeyDown(KeyCode.Mouse0))
						PanelOnMouseDown(i);
					
					// When the mouse moves straight from one item to another, the exit hook fires
					// for the old item before the hover for the new one.
					if(lastIndex != i)
						OnMouseExit();
					
					PanelOnMouseOver(i);
					ShowTip(item.transform.position);
					
					lastIndex = i;
					return;
				}
				
			}
			
			OnMouseExit();
		}
		
		
		internal virtual void ShowTip(Vector3 position)
		{
			if(Tip == null)
				return;
			Tip.transform.position = position;
			Tip.gameObject.SetActive( true );
		}
		
		internal virtual void OnMouseExit()
		{
			Tip.gameObject.SetActive( false );
			PanelOnMouseExit();
		}


		internal virtual void PanelOnEnable(){}
		
		internal virtual void PanelOnMouseOver(int index){}
		
		internal virtual void PanelOnMouseDown(int index){}
		
		internal virtual void PanelOnMouseExit(){}
	}
}
