/*
 * Pauses an AI character's updates while the zipline controller reports it is on a zipline,
 * registering the check in Start and removing it in OnDestroy.
 */
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
	public class ZiplineAIBlocker : MonoBehaviour
	{
		[SerializeField] ZiplineBehaviour _ziplineBehaviour = null;
		[SerializeField] AICharacter      _aiCharacter      = null;

		void Awake()
		{
		}

		void Start()
		{
			_aiCharacter.AddUpdateBlocker(IsOnZipline);
		}

		void OnDestroy()
		{
			_aiCharacter.RemoveUpdateBlocker(IsOnZipline);
		}

		bool IsOnZipline()
		{
			return _ziplineBehaviour.ZiplineController.IsOnZipline;
		}
	}
}
