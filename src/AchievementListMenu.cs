/*
 * Builds and shows a scrolling list of the allowed achievements, with unfinished ones in red above
 * finished ones in green and a tally of remaining and done counts. Start must run first so the
 * back button is wired; its tap plays a sound and brings the menu panel back in.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementListMenu : MonoBehaviour
{	
	public SoundFXManager soundFXManager;
	public UIPanelManager panelManager;
	public UIPanel menuPanel;
	public UIPanel achievementListPausedPanel;
	public UIButton achievementListPausedBackButton;
	public UIScrollList achievementListPausedScrollList;
	public SpriteText achievementListPausedTallyText;
	public GameObject achievementListPausedItemPrefab;
	
	void OnDestroy()
	{
		soundFXManager = null;
		panelManager = null;
	}
	
	// Use this for initialization
	public void Start ()
	{
		achievementListPausedBackButton.SetInputDelegate( AchievementListBackButtonDelegate );
	}
		
	public void Show()
	{
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn( achievementListPausedPanel );
		
		// Clears items left from an earlier call, so repeated Show calls start from an empty list.
		achievementListPausedScrollList.ClearList(true);
		
		int doneAchievementCount = 0;
		int numAchievements = 0;
		
		List<IUIListObject> orderedList = new List<IUIListObject>();
		IUIListObject item;
    
    	// The first pass collects only unfinished achievements and the second pass only finished
    	// ones, so unfinished items always come first in the list.
    	for(int i = 0; i < (int)ACHIEVEMENT.length; i++)
    	{
    		if(!Constants.IsAchievementAllowed((ACHIEVEMENT)i))
    		{
    			continue;
    		}
    		numAchievements++;
    		if(!Scoreboard.instance.IsAchievementDone((ACHIEVEMENT)i))
    		{
    			GameObject listItemGO = Instantiate(achievementListPausedItemPrefab) as GameObject;
				item = listItemGO.GetComponent<UIListItemContainer>();
				item.Text = "[#ff0044ff]" + Constants.GetAchievementNameAndInstructions((ACHIEVEMENT)i);
    			orderedList.Add(item);
    		}
    	}
    	for(int i = 0; i < (int)ACHIEVEMENT.length; i++)
    	{
    		if(!Constants.IsAchievementAllowed((ACHIEVEMENT)i))
    		{
    			continue;
    		}
    		if(Scoreboard.instance.IsAchievementDone((ACHIEVEMENT)i))
    		{
    			doneAchievementCount++;
		    	GameObject listItemGO = Instantiate(achievementListPausedItemPrefab) as GameObject;
				item = listItemGO.GetComponent<UIListItemContainer>();
				item.Text = "[#44ff00ff]" + Constants.GetAchievementNameAndInstructions((ACHIEVEMENT)i);
    			orderedList.Add(item);
    		}
    	}
    	
		// Remaining is allowed minus done; for example, 10 allowed with 3 done shows 7 remaining
		// and 3 done.
		achievementListPausedTallyText.Text = string.Format("[#ff0044ff]{0} Achievements Remaining\n[#44ff00ff]{1} Achievements Done", numAchievements - doneAchievementCount, doneAchievementCount);
		UniversalSpriteTextSizer.instance.SizeSpriteTexts();

    	foreach(IUIListObject listItem in orderedList)
    	{
    		achievementListPausedScrollList.AddItem(listItem);
    	}
		// Scrolls back to the top and selects the first item, which is the first unfinished
		// achievement if any remain.
		achievementListPausedScrollList.ScrollListTo(0.0f);
		achievementListPausedScrollList.SetSelectedItem(0);
	}

	#region INPUT_DELEGATES


	void AchievementListBackButtonDelegate( ref POINTER_INFO ptr )
	{
		// Only a tap acts; other pointer events are ignored.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
		{
			soundFXManager.PlayMenuButtonFX();
			panelManager.BringIn( menuPanel );			
		}
	}
	#endregion
}	
