/*
 * Displays one artifact row in a scroll list. init finds the title, info, cost and level labels
 * and the icon, and routes the frame button to the artifact info popup. update fills them from
 * Game.artifact for the stored artifact type: the level-0 text with no level label for an artifact
 * not yet raised, and the honor-point cost or MAX at the maximum level. init has to run before
 * update, since update writes to the labels init finds.
 */
using UnityEngine;
using GarsaTo;

public class ArtifactListItemContainer : UIListItemContainer
{
	private GameObject itemObject;
	private GameObject glowObject;
	
	private SpriteText titleText;
	private SpriteText infoText;
	private SpriteText currencyText;
	private SpriteText levelText;
	
	private Artifact.ArtifactType m_ArtifactType;
	
	public ArtifactPopupState.Reflash callback;
	
	public Color magicColor;
	
	public ArtifactListItemContainer() : base()
	{
	}
	
	public void init()
	{
		titleText = transform.Find("Text_Title").GetComponent<SpriteText>();
		infoText = transform.Find("Text_Info").GetComponent<SpriteText>();
		currencyText = transform.Find("Currency/Text_Value").GetComponent<SpriteText>();
		levelText = transform.Find("Text_Level").GetComponent<SpriteText>();
		
		itemObject = transform.Find("Icon").gameObject;
		glowObject = transform.Find("FrameButton/FrameButton_normal/glow").gameObject;
		
		UIButton btn = transform.Find("FrameButton/FrameButton_normal").GetComponent<UIButton>();
		btn.SetInputDelegate( OnBuy );
	} 
	
	public override void OnDestroy()
	{
		itemObject = null;
		glowObject = null;
		
		titleText = null;
		infoText = null;
		currencyText = null;
		levelText = null;
		
		m_ArtifactType = Artifact.ArtifactType.Artifact_None;
		
		base.OnDestroy();
	}
	
	/// <summary>
	/// Passing Artifact_None keeps the stored type, so a bare update() redraws the last artifact;
	/// if no type was ever given it returns without drawing.
	/// </summary>
	public void update(Artifact.ArtifactType type = Artifact.ArtifactType.Artifact_None) 
	{
		if(type != Artifact.ArtifactType.Artifact_None){
			m_ArtifactType = type;
		}
		
		if(m_ArtifactType == Artifact.ArtifactType.Artifact_None) return;
		
		int currentLevel = Game.artifact.GetArtifact(m_ArtifactType);
		
		titleText.Text = Game.artifact.auz(m_ArtifactType);
		levelText.Text = "LV." + currentLevel;
		
		// A level of 0 or below shows the level-0 description and hides the level label.
		if( currentLevel <= 0) {
			infoText.Text = Game.artifact.auz(m_ArtifactType, 0);
			levelText.gameObject.SetActive(false);
		}
		else {
			infoText.Text = Game.artifact.auz(m_ArtifactType, currentLevel);	
			levelText.Color = new Color(255f, 254f, 0f);
			levelText.gameObject.SetActive(true);
			
		}
		
		// Below the maximum level the next cost is shown, and it turns reddish when HonorPoint is
		// less than that cost; at or above the maximum it reads MAX in red.
		if(currentLevel < GeneralData.GetGeneralData().ArtifactMaxLevel) {
			
			currencyText.Text = TWGoodsTypeInstance.GetTextItemAmount(
                TWGoodsTypeInstance.AMOUNT_DISPLAY_TYPE.NUMBER, 
                (float)Game.artifact.rbr(m_ArtifactType), 
                0, 
                0); 
			
			if(UserStat.MyStat.HonorPoint < Game.artifact.rbr(m_ArtifactType))
				currencyText.Color = new Color(0.721f, 0.298f, 0.164f, 1);
			else
				currencyText.Color = Color.white;
		}
		else {
			currencyText.Text = "MAX";
			currencyText.Color = Color.red;
		}
		
		// Activates the icon child named by the enum's integer value, for example a type with
		// value 4 shows child "4"; other icon children are left as they are.
		itemObject.transform.Find(((int)m_ArtifactType).ToString()).gameObject.SetActive(true);
	}
	
	private void OnBuy(ref POINTER_INFO info)
	{
		// Only the release of a press opens the popup, and the list's callback goes with it.
		if (info.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		ArtifactInfoPopupState.Show(m_ArtifactType, callback);
	}
}
