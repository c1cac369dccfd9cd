namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for objects that can be stored and equipped by the player.
    /// </summary>
    public interface IEquippable
    {
		/// <summary>
		/// Gets a boolean indicating whether this <see cref="Dravotec.AV_Origin.IEquippable"/> is equipped.
		/// </summary>
		bool IsEquipped { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Dravotec.AV_Origin.IEquippable"/> is transitioning to or from equipped.
		/// </summary>
		bool IsTransitioningEquipped { get; }

		/// <summary>
		/// Equip object.
		/// </summary>
		void Equip();

		/// <summary>
		/// Equip object immediately.
		/// </summary>
		void EquipInstant();

		/// <summary>
		/// Store object.
		/// </summary>
		void Store();

		/// <summary>
		/// Store object immediately.
		/// </summary>
		void StoreInstant();

		/// <summary>
		/// Called when the script should update.
		/// </summary>
		void OnUpdate();
	}
}
