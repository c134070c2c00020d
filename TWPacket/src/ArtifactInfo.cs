/// <summary>
/// Artifact info.
/// Container of artifact information.
/// </summary>

using System.Collections.Generic;
using GarsaTo;

/// <summary>
/// Artifact level per type, each held in a SecValue. ArtifactListMax is not enforced by this class.
/// </summary>
public class ArtifactInfo 
{

	//성물은 10개까지 소유 가능
	public const int ArtifactListMax = 10;


	//성물 리스트
	//key : 성물 ID
	//val : 성물의 레벨
	Dictionary<Artifact.ArtifactType, SecValue<int>> _artifactList;



	/// <summary>
	/// Initializes a new instance of the <see cref="ArtifactInfo"/> class.
	/// </summary>
	public ArtifactInfo()
	{
		_artifactList = new Dictionary<Artifact.ArtifactType, SecValue<int>>();

		_artifactList.Clear();
	}

	/// <summary>
	/// Clears the artifact.
	/// </summary>
	public void ClearArtifact()
	{
		_artifactList.Clear();
	}

	/// <summary>
	/// Sets the artifact.
	/// </summary>
	/// <param name="artifactType">Artifact type.</param>
	/// <param name="level">Level.</param>
	public void SetArtifact(Artifact.ArtifactType artifactType, int level)
	{
		//해당 성물이 없을 경우
		if (_artifactList.ContainsKey (artifactType) == false) 
		{
			// Adds the type or overwrites its level; the level is stored without any range check.
			SecValue<int> temp = new SecValue<int> ();
			temp.V = level;

			_artifactList.Add (artifactType, temp);
		}
		//해당 성물이 있을 경우
		else 
		{
			_artifactList[artifactType].V = level;
		}
	}

	/// <summary>
	/// Gets the artifact.
	/// </summary>
	/// <returns>The artifact.</returns>
	/// <param name="artifactType">Artifact type.</param>
	public int GetArtifact(Artifact.ArtifactType artifactType)
	{
		//해당 성물이 없으면 무조건 생성
		if (_artifactList.ContainsKey (artifactType) == false) 
		{
			// Reading an unknown type stores it with level 0, so every read of a new type adds an
			// entry and returns 0.
			SecValue<int> temp = new SecValue<int> ();
			temp.V = 0;

			_artifactList.Add (artifactType, temp);
		}

		//성물 레벨을 반환함
		return _artifactList[artifactType].V;
	}

	/// <summary>
	/// The game data of an artifact: its level table, or null when the data hold none.
	/// </summary>
	private Artifact GetArtifactData(Artifact.ArtifactType artifactType)
	{
		foreach (MetaInfo protocol in Game.Instance.wtRSC.Protocols)
		{
			ArtifactProtocol artifactProtocol = protocol as ArtifactProtocol;
			if (artifactProtocol == null || artifactProtocol.__n4bf5122f344554c53bde2ebb == null)
				continue;

			Artifact artifact;
			if (artifactProtocol.__n4bf5122f344554c53bde2ebb.TryGetValue(artifactType, out artifact))
				return artifact;
		}
		return null;
	}

	/// <summary>
	/// The level-table row of a level: the first value is the honor points that level costs, the
	/// second the effect it gives (in 1/10000).
	/// </summary>
	private Artifact.LevelData GetLevelData(Artifact.ArtifactType artifactType, int level)
	{
		Artifact artifact = GetArtifactData(artifactType);
		Artifact.LevelData levelData;
		if (artifact != null && artifact.__n4bf5122f344554c53bde2ebb != null && artifact.__n4bf5122f344554c53bde2ebb.TryGetValue(level, out levelData))
			return levelData;
		return null;
	}

	/// <summary>
	/// Honor points to raise the artifact to its next level; 0 when there is none.
	/// </summary>
	public int rbr(Artifact.ArtifactType artifactType)
	{
		Artifact.LevelData next = GetLevelData(artifactType, GetArtifact(artifactType) + 1);
		return (next != null) ? next.__n4bf5122f344554c53bde2ebb : 0;
	}

	/// <summary>
	/// The effect of the artifact at its current level, in 1/10000.
	/// </summary>
	public int GetArtifactBasicOption(Artifact.ArtifactType artifactType)
	{
		Artifact.LevelData current = GetLevelData(artifactType, GetArtifact(artifactType));
		return (current != null) ? current.__ndbc1b4c900ffe48d575b5da5 : 0;
	}

	public string auz(Artifact.ArtifactType artifactType)
	{
		return LocalizedText.GetText("ArtifactInfo_Name_" + ((int)artifactType).ToString());
	}

	/// <summary>
	/// The effect text of a level, with the effect in percent.
	/// </summary>
	public string auz(Artifact.ArtifactType artifactType, int level)
	{
		Artifact.LevelData levelData = GetLevelData(artifactType, level);
		float percent = (levelData != null) ? levelData.__ndbc1b4c900ffe48d575b5da5 / 100f : 0f;
		return LocalizedText.GetText("ArtifactInfo_Effect_" + ((int)artifactType).ToString(), percent);
	}

	public string ava(Artifact.ArtifactType artifactType)
	{
		return LocalizedText.GetText("ArtifactInfo_Info_" + ((int)artifactType).ToString());
	}
}
