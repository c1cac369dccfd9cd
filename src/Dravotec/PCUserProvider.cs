/*
 * Acts as the PC user provider: booting finishes at once, and login finishes on the first frame a
 * key is held after LoginUser. Boot sets HasBooted and raises BootCompletedEvent before it
 * returns. LoginUser only opens a login request. Update, run by Unity each frame, turns that
 * request into HasUser and AllowSaving and raises UserLoginCompletedEvent, passing AllowSaving.
 */
namespace Dravotec {
    using UnityEngine;
    using System;

    public class PCUserProvider : MonoBehaviour, IUserProvider {
        
        public event EventHandler BootCompletedEvent;
		public event EventHandler<UserLoginCompletedEventArgs> UserLoginCompletedEvent;
        public event EventHandler RequestsUserLoginEvent;
        public event EventHandler RequestsPauseGameEvent;
        public event EventHandler HasLostControllerChangedEvent;
		public bool IsBooting { get; private set; }
		public bool HasBooted  { get; private set; }
        public bool HasUser { get; private set; }
        public bool AllowSaving { get; private set; }
        public bool HasLostController { get; private set; }
        public string UserName { get; private set; }
		public bool IsLoggingInUser { get; private set; }
        public bool IsRequestingInput { get; private set; }
		public bool IsProcessing { get; private set; }
		public bool SupportsSwitchUser { get { return false; } } 

        public PCUserProvider() {
        }

		public void Boot() {
            this.HasBooted = true;
            EventHelper.RaiseEvent(this, this.BootCompletedEvent);
		}
		
		/// <summary>
		/// Only HasBooted and HasUser are cleared; AllowSaving and UserName keep their values.
		/// </summary>
		public void Terminate() {
            this.HasBooted = false;
            this.HasUser = false;
		}
        
        /// <summary>
        /// The login is not completed here; UserName is cleared and stays null, and Update finishes
        /// the login later.
        /// </summary>
        public void LoginUser() {
            this.UserName = null;
            this.IsRequestingInput = true;
        }

        public void SwitchUser() {}

        public void Update() {
            // Input.anyKey is true while any key or mouse button is held. IsRequestingInput is
            // cleared in the same step, so each LoginUser call raises UserLoginCompletedEvent at
            // most once.
            if(this.IsRequestingInput && Input.anyKey) {
                this.IsRequestingInput = false;
                this.HasUser = true;
                this.AllowSaving = true;
                EventHelper.RaiseEvent(this, this.UserLoginCompletedEvent, new UserLoginCompletedEventArgs(this.AllowSaving));
            }
        }
    }
}
