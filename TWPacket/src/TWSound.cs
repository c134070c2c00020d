using UnityEngine;

/// <summary>
/// BGM plays through the single BGM_Source; effects share the AudioSources found on SE_Source.
/// </summary>
public class TWSound
{
	/// <summary>
	/// Sound during fight.
	/// If BGM_SOURCE be set, it is constructor setting.
	/// Change ok but is not OK on the GUI sound and (=source)voice? sound.
	/// </summary>
	private AudioSource[] SE_Sources;
	private AudioSource oFrontIFace;
	private Object m_battleWavesSound ;
	private Object m_battleBGMtSound;
	
	private string m_pbBattleBGMPlaying = string.Empty;

	public string BattleBGMPlaying
	{
		get{ return m_pbBattleBGMPlaying;}
	}

	private bool isBGM;
	public bool IsBGM
	{
		get{ return isBGM;}
		set{ isBGM=value;}
	}
	private bool isSE;
	public bool IsSE
	{
		get{ return isSE;}
		set{ isSE=value;}
	}
	public void Initialize()
	{
		// This must run before any playback, since the sources are only looked up here.
		SE_Sources = GameObject.Find("Audio/SE_Source").GetComponents<AudioSource>();
		
		oFrontIFace = GameObject.Find("Audio/BGM_Source").GetComponent<AudioSource>();
	}
	
	public string GetBGMClipSource()
	{
		if( oFrontIFace == null )
		{
			return string.Empty;
		}
		if( oFrontIFace.clip == null )
		{
			return string.Empty;
		}
		// Only a looping clip counts as current BGM; one-shot clips report empty.
		if( oFrontIFace.loop == false )
		{
			return string.Empty;
		}
		return oFrontIFace.clip.name;
	}
	
	/// <summary>
	/// Play the specified soundName, loop and volume.
	/// </summary>
	/// <param name='soundName'>
	/// Wavedata name of the one you want to play.
	/// </param>
	/// <param name='loop'>
	/// Loop whether to call back.
	/// </param>
	/// <param name='volume'>
	/// Volume setting (0~1).
	/// </param>
	public void Play( string soundName, bool loop=true, float volume=1 )
	{
		Play(soundName, 0, loop, volume);
	}
	/// <summary>
	/// Play the specified soundName, delay, loop and volume.
	/// </summary>
	/// <param name='soundName'>
	/// Wavedata name of the one you want to play.
	/// </param>
	/// <param name='delay'>
	/// Delay seconds.
	/// </param>
	/// <param name='loop'>
	/// Loop whether to call back.
	/// </param>
	/// <param name='volume'>
	/// Volume setting (0~1).
	/// </param>
	public void Play( string soundName, float delay, bool loop=true, float volume=1 )
	{
		if( soundName == string.Empty )
		{
			return;
		}
		
		// Volume, pitch and mute are reset before the same-clip check. Repeating a call for the
		// playing track keeps it running but drops any SetPitch value.
		setDefaultPara(oFrontIFace);

		oFrontIFace.volume = volume ;
		
		oFrontIFace.mute = !IsBGM;

		if( oFrontIFace.isPlaying )
		{
			// The track already playing is not restarted.
			if( oFrontIFace.clip.name.Equals(soundName) )
			{
				return;
			}
		}

		m_pbBattleBGMPlaying = soundName ;

		if( m_battleWavesSound != null )
		{
			// A stopped track that is still loaded is replayed without reloading. It keeps the
			// loop setting from the earlier call.
			if( (m_battleWavesSound as AudioClip).name.Equals(soundName) )
			{
				oFrontIFace.PlayDelayed(delay);
				return ;
			}
		}

		if( oFrontIFace.isPlaying == true )
		{
			oFrontIFace.Stop() ;
		}

		m_battleWavesSound = Game.contents.LoadExcepted( "Audios/BGM/", soundName , typeof(AudioClip) );

		if (m_battleWavesSound == null) {
			m_battleWavesSound = Game.contents.Load( Util.Concat(new object[]{ "Audios/BGM/", soundName }), typeof(AudioClip) );
		}
		
		oFrontIFace.clip = m_battleWavesSound as AudioClip;

		oFrontIFace.minDistance = 2000 ;
		oFrontIFace.maxDistance = 3000 ;
		oFrontIFace.loop = loop;

		oFrontIFace.PlayDelayed(delay);
	}
	
	/// <summary>
	/// Sets the BGM pitch.
	/// </summary>
	/// <param name='Pitch'>
	/// Pitch Setting value.
	/// </param>
	public void SetPitch( float Pitch )
	{
		oFrontIFace.pitch = Pitch;
	}
	
	/// <summary>
	/// Stop the BGM
	/// </summary>
	public void StopBGM()
	{
		if( oFrontIFace == null )
		{
			return ;
		}
		
		oFrontIFace.Stop();
	}

	/// <summary>
	/// Play the specified fileName, loop and volume.
	/// In addition to volume control Ver.
	/// </summary>
	public void SE_Play( string soundName, bool loop, float volume = 1f , float pitch = 1f )
	{
		AudioSource source = SE_GetReady();
		Play( soundName , loop , source , volume );
		if( source != null )
		{
			source.pitch = pitch * Time.timeScale;
		}
	}

	/// <summary>
	/// Plays the SE on the AudioSource of the given object (a unit actor gets one when it is made).
	/// Nothing plays when the object is null or has no AudioSource.
	/// </summary>
	public void SE_Play( string soundName, bool loop, GameObject host, float volume = 1f )
	{
		if( host == null )
		{
			return ;
		}

		Play( soundName , loop , host.GetComponent<AudioSource>() , volume );
	}

	/// <summary>
	/// Plays an SE for something at the given point, on a free SE source. The SE sources play
	/// undimmed within 2000 units, so the point does not change how it sounds.
	/// </summary>
	public void Play( Vector3 position, string soundName )
	{
		SE_Play( soundName , false );
	}
	/// <summary>
	/// Play the specified soundName, loop and volume.
	///SE_Source specified type play.
	///volume control and add.
	/// </summary>
	public void Play( string soundName, bool loop, AudioSource source , float volume = 1f )
	{
		// A null source is ignored here, while the overloads below throw.
		if( source == null )
		{
			return ;
		}

		source.Stop();
		setDefaultPara(source);

		// Pitch follows time scale: at Time.timeScale 0.5 the effect plays at half pitch.
		source.pitch = Time.timeScale;
		
		Object obj = Game.contents.LoadExcepted("Audios/SE/", soundName, typeof(AudioClip));
		source.clip = (AudioClip)obj ;
		source.minDistance = 2000 ;
		source.maxDistance = 3000 ;
		source.loop =loop ;
		source.Play();
		source.volume = volume;
		source.mute = !IsSE;

	}
	
	/// <summary>
	/// Stops the specified SE source.
	/// </summary>
	public void SE_Stop( AudioSource source )
	{
		source.Stop();
	}

	/// <summary>
	/// Play the specified soundName, Delay, loop and volume.
	///SE_Source specified type play.
	///volume control and add.
	///Do not use this function when coupling parts of the tank.
	/// </summary>
	public void Play( AudioSource source , AudioClip clip , float volume = 1f , float pitch = 1f  )
	{
		if( source == null )
		{
			throw new System.Exception( );
		}

		// This resets to defaults, then applies the caller's pitch.
		setDefaultPara(source);
		
		source.clip = clip ;
		source.minDistance = 2000 ;
		source.maxDistance = 3000 ;
		source.loop = false;
		source.Play() ;
		source.volume = volume ;
		source.pitch = pitch ;
		source.mute = !IsSE;
	}

	/// <summary>
	/// Plays the sound.
	/// </summary>
	public void Play( AudioSource source, string name, float volume = 1 )
	{
		if( source == null )
		{
			throw new System.Exception( );
		}
		
		setDefaultPara(source);
		
		Object __tempSource = Game.contents.LoadExcepted("Audios/Skill_SE/", name, typeof(AudioClip));
		source.clip = (AudioClip)__tempSource;
		source.minDistance = 2000 ;
		source.maxDistance = 3000;
		source.loop = false;
		source.Play();
		source.volume = volume;
		source.mute = !IsSE;
	}

	/// <summary>
	/// Plays the sound not pitch 1.0.
	/// </summary>
	public void PlayNotPitchSound( AudioSource source , string name , float volume = 1f )
	{
		if( source == null )
		{
			throw new System.Exception( );
		}
		
		// Pitch stays at 1 from setDefaultPara, regardless of Time.timeScale.
		setDefaultPara(source);
		
		Object __tempSource = Game.contents.LoadExcepted("Audios/Skill_SE/", name, typeof(AudioClip));
		source.clip = (AudioClip)__tempSource;
		source.minDistance = 2000 ;
		source.maxDistance = 3000 ;
		source.loop = false;
		source.Play();
		source.volume = volume;
		source.mute = !IsSE;
		
	}

	/// <summary>
	/// Sets the default parameter.
	/// </summary>
	void setDefaultPara( AudioSource source )
	{
		// Every play call goes through this, so SetPitch and SetAllPitch last only until the next
		// play on that source.
		source.volume = 1f;
		source.pitch = 1f;
	}

	/// <summary>
	/// SEs Source its standby.
	/// </summary>
	private AudioSource SE_GetReady()
	{
		for( int i = SE_Sources.Length, index = 0 ; index < i ; index ++ )
		{
			if( !SE_Sources[index].isPlaying )
			{
				return SE_Sources[index] ;
			}
		}
		
		// When all sources are busy, the first one is stopped and reused. At least one SE source
		// must exist.
		return SE_Sources[0];
	}
	
	/// <summary>
	/// SEs all stop.
	/// </summary>
	/// <summary>
	/// The sound of a popup being closed: the plain button click.
	/// </summary>
	public void PlayCloseFx()
	{
		SE_Play("UI_Button_Click", false);
	}

	/// <summary>
	/// The sound after received items are shown: the good-result popup sound.
	/// </summary>
	public void PostGetItemSFX_Event()
	{
		SE_Play("General_PopUp_Good", false);
	}

	public void SE_AllStop()
	{
		for( int i = SE_Sources.Length, index = 0 ; index < i ; index ++ )
		{
			SE_Sources[index].Stop() ;
		}
	}

	/// <summary>
	/// Stops the BGM and every SE. The BGM clip stays set, so GetBGMClipSource still names it.
	/// </summary>
	public void PauseAll()
	{
		StopBGM();
		SE_AllStop();
	}

	/// <summary>
	/// Plays the looping BGM clip that is set again. Nothing plays when none is set.
	/// </summary>
	public void PlayCurrentBGM()
	{
		Play( GetBGMClipSource() );
	}

	/// <summary>
	/// The BGM and SE switches are kept in the common user data, so this saves it.
	/// </summary>
	public void SaveSound()
	{
		UserDataManager.SaveCommonData();
	}

	/// <summary>
	/// Set the pitch.
	/// </summary>
	public void SetAllPitch( float Pitch )
	{
		for ( int i = SE_Sources.Length, index = 0 ; index < i ; index++ )
		{
			SE_Sources[index].pitch = Pitch ;
		}
	}
	
	public enum SKILL_EFFECT_TYPE
	{
		none = (0),
		
		papiImpact = (1),
		
		levelImpact = (2),
		
		soundJump = (3)
	}
}
