/*
 * Maps the user's anti-aliasing and image-effect settings onto post-processing components on the
 * same GameObject: SMAA quality, depth of field and SSAO sample count. Once gameplay starts it
 * takes the settings, subscribes to both settings' changedEvent and applies them. Any later change
 * re-applies both settings together. OnDestroy removes the gameplay-start subscription and both
 * change subscriptions.
 */
using Smaa;
using ScionEngine;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PostProcessingSettingsBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Null until gameplay starts, which is why OnDestroy checks it.
        /// </summary>
        private UserSettings userSettings;

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameplayStartedEvent);
        }

        private void OnGameplayStartedEvent(GameState gameState)
        {
            userSettings = gameState.UserSettings;

            userSettings.AntiAliasing.changedEvent += HandleEffectSettingsChangedEvent;
            userSettings.ImageEffects.changedEvent += HandleEffectSettingsChangedEvent;

            // The first application happens here, because changedEvent fires only on later
            // changes.
            ApplySettings();
        }

        private void OnDestroy()
        {
            // Covers destruction before gameplay started, when the callback is still pending.
            GameBehaviour.UnsubscribeGameplayStartedEvent(OnGameplayStartedEvent);

            if (userSettings != null)
            {
                userSettings.AntiAliasing.changedEvent -= HandleEffectSettingsChangedEvent;
                userSettings.ImageEffects.changedEvent -= HandleEffectSettingsChangedEvent;
            }
        }

        private void ApplySettings()
        {
            // Components are looked up on every apply. Any that are missing are skipped: SMAA
            // here, Scion and SSAO inside ApplyImageEffects.
            var smaa = GetComponent<SMAA>();
            var scion = GetComponent<ScionPostProcess>();
            var ssao = GetComponent<SSAOPro>();

            if (smaa != null)
            {
                ApplyAA(smaa);
            }

            ApplyImageEffects(scion, ssao);
        }

        private void ApplyAA(SMAA smaa)
        {
            // Off disables SMAA. Each other level enables it and sets a preset, with Very_High
            // mapped to the Ultra preset.
            switch (userSettings.AntiAliasing.CurrentValue)
            {
                case EOff4QualitySetting.Off:
                    smaa.enabled = false;
                    break;
                case EOff4QualitySetting.Low:
                    smaa.enabled = true;
                    smaa.Quality = QualityPreset.Low;
                    break;
                case EOff4QualitySetting.Medium:
                    smaa.enabled = true;
                    smaa.Quality = QualityPreset.Medium;
                    break;
                case EOff4QualitySetting.High:
                    smaa.enabled = true;
                    smaa.Quality = QualityPreset.High;
                    break;
                case EOff4QualitySetting.Very_High:
                    smaa.enabled = true;
                    smaa.Quality = QualityPreset.Ultra;
                    break;
                default:
                    // Any value outside the five named cases throws.
                    throw new System.NotImplementedException();
            }
        }

        private void ApplyImageEffects(ScionPostProcess scionPostProcess, SSAOPro ssaoPro)
        {
            // The two lowest levels turn off depth of field, and Medium and above turn it on. SSAO
            // is off only at Very_Low, where its sample count is still set so a later enable
            // starts from the lowest count.
            switch (userSettings.ImageEffects.CurrentValue)
            {
                case E5QualitySetting.Very_Low:
                    if (scionPostProcess != null)
                        scionPostProcess.depthOfField = false;
                    if (ssaoPro != null)
                    {
                        ssaoPro.enabled = false;
                        ssaoPro.Samples = SSAOPro.SampleCount.VeryLow;
                    }
                    break;
                case E5QualitySetting.Low:
                    if (scionPostProcess != null)
                        scionPostProcess.depthOfField = false;
                    if (ssaoPro != null)
                    {
                        ssaoPro.enabled = true;
                        ssaoPro.Samples = SSAOPro.SampleCount.Low;
                    }
                    break;
                case E5QualitySetting.Medium:
                    if (scionPostProcess != null)
                        scionPostProcess.depthOfField = true;
                    if (ssaoPro != null)
                    {
                        ssaoPro.enabled = true;
                        ssaoPro.Samples = SSAOPro.SampleCount.Medium;
                    }
                    break;
                case E5QualitySetting.High:
                    if (scionPostProcess != null)
                        scionPostProcess.depthOfField = true;
                    if (ssaoPro != null)
                    {
                        ssaoPro.enabled = true;
                        ssaoPro.Samples = SSAOPro.SampleCount.High;
                    }
                    break;
                case E5QualitySetting.Very_High:
                    if (scionPostProcess != null)
                        scionPostProcess.depthOfField = true;
                    if (ssaoPro != null)
                    {
                        ssaoPro.enabled = true;
                        ssaoPro.Samples = SSAOPro.SampleCount.Ultra;
                    }
                    break;
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Shared by both settings, so a change to either one re-applies everything.
        /// </summary>
        private void HandleEffectSettingsChangedEvent(object sender, System.EventArgs e)
        {
            ApplySettings();
        }
    }
}
