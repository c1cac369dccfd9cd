/*
 * When executed, this command sets the referenced book's equipped state to the configured value.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class OxfordEquipBookCommandBehaviour : CommandBehaviour
{
	[SerializeField]
	private OxfordBookEquippable _bookEquippable;

	[SerializeField]
	private bool _setEquipped;

	private void Awake()
	{
	}

	protected override void DoExecute()
	{
		_bookEquippable.SetEquipped(_setEquipped);
	}
}
}
