using System;

namespace Dravotec.AV_Origin
{
    /*
     * Implements the `ICondition` interface based on whether the reference torch `IsIgnited` is true.
     */

    /// <summary>
    /// Returns true when the torch is ignited.
    /// </summary>
    public class TorchOnCondition : ICondition
    {
        private ITorch _torch;

        public TorchOnCondition(ITorch torch)
        {
            if (torch == null)
            {
                throw new ArgumentNullException("torch");
            }

            _torch = torch;
        }

        /// <summary>
        /// Read live each check, so it drops to false as soon as the torch goes out.
        /// </summary>
        public bool Passes { get { return _torch.IsIgnited; } }
    }
}
