/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
namespace Dravotec.AV_Origin {
	public class AudioSourceValidator : MonoBehaviour {

	}
}
