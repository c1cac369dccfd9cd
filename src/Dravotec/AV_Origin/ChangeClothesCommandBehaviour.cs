/*
 * When executed, this command switches the referenced clothes component to its replacements and
 * does nothing if no component is assigned.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class ChangeClothesCommandBehaviour : CommandBehaviour 
{
	[SerializeField] private ChangeClothesBehaviour _changeClothesBehaviour;

	private void Awake()
	{
	}

	protected override void DoExecute()
	{
		if (_changeClothesBehaviour != null)
		{
			_changeClothesBehaviour.Change();
		}
	}
}
}
