using UnityEngine.UI;

/// <summary>
/// The info of a level before it is played: its number, name, tip and objectives.
/// </summary>
public class OverlayLevelInfo : OverlayBox {

	public Text levelNumber;
	public Text levelName;
	public Text tip;
	public Text objectives;

	public void SetLevelId( int levelId ){
		levelNumber.text = levelId.ToString();
	}

	public void SetObjectives( ObjectiveCollection collection ){
		string names = string.Empty;
		foreach( ObjectiveDTO dto in collection.list ){
			names += dto.GetName() + "\n";
		}
		objectives.text = names.TrimEnd( '\n' );
	}

	public void SetLevelDTO( int number, LevelInfoDTO dto ){
		levelNumber.text = number.ToString();
		levelName.text = dto.levelName;
		tip.text = dto.tip;
	}
}
