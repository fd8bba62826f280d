/*
 * Pops up a tip with a title, using one sprite for type 0 and another for any other type, and set
 * to hide by timeout after 1 second.
 */
using UnityEngine;

public class QuestArchieveTips : UITipBase {
	
	public UILabel ArchieveNameLabel;
	public UISprite archieveSprite;
	
	protected override void LocatePosition(){
	}
	
	void Update(){
		base.Update();	
	}
	
	public void ShowArchieve(string title,int type){	
		if(type == 0){
			archieveSprite.spriteName = "task_chenghao";
		}else{
			archieveSprite.spriteName = "task_archive";
		}
		hideType = HideType.TimeOut;
		hideTimeOut = 1f;
		ArchieveNameLabel.text = title;
		Show(true);
	}
}
