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

}
