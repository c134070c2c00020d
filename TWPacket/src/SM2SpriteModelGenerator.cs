/*
 * Component that starts its main coroutine whenever the inspector changes its values, in edit mode
 * as well. The helpers here let that coroutine wait for each child Sprite to report Started, but
 * only once the count of child Sprites, inactive ones included, equals baseMeshCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	[ExecuteInEditMode]
	[AddComponentMenu("TexturePacker/SM2 Sprite Model Generator")]
	public sealed partial class SM2SpriteModelGenerator : MonoBehaviour
	{
		public int heroResouceNumber = -1;
	
		private const	string	prefabCommonPath = "Assets/Resources_Excepted/Prefabs/HeroGroup/";
		private			TextAsset	frameAsset;
		private			Material	material;
		private			Texture		texture;
		private			int			baseMeshCount = 0;
	
		private void OnValidate()
		{
			Coroutine coroutine = StartCoroutine(MainProcess());
		}
		
		/// <summary>
		/// すべての Sprite が描画されるまで待つ
		/// </summary>
		IEnumerator CheckSpriteCreated()
		{
			Sprite[]	sprs	= this.gameObject.GetComponentsInChildren<Sprite>(true);
			// When the counts differ the coroutine ends at once, without waiting on any Sprite.
			if( baseMeshCount == sprs.Length )
			{
				Sprite[]	array	= sprs;
				for( int i = 0; i < array.Length; i++ )
				{
					Sprite	child	= array[i];
					if(!child.Started)
						yield return StartCoroutine("CheckSpriteStarted", child.gameObject);
				}
			}
		}

		/// <summary>
		/// Spriteの OnStart が呼ばれるまで待つ
		/// </summary>
		IEnumerator CheckSpriteStarted(GameObject obj)
		{
			Sprite sprite = obj.GetComponent<Sprite>();
			while(sprite == null)
				yield return null;
			// Yields one frame at a time until the fetched Sprite reports Started.
			while(!sprite.Started)
				yield return null;
		}
	}
