/*
 * Keeps eyesColor in step with verticalAlignment by subscribing to its changes while enabled and
 * mapping the good, neutral and evil Alignment references to their matching colors.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Reactions
{
    public class SetEyesColor : MonoBehaviour
    {
        public ObjectVariable verticalAlignment;
        public ColorVariable eyesColor;
        public Alignment alGood;
        public Alignment alNeutral;
        public Alignment alEvil;
        public Color neutral, evil, good;

        // Start is called before the first frame update
        void Start()
        {
            this.OnChange();
        }

        void OnEnable()
        {
            this.verticalAlignment.AddListener(this.OnChange);
            this.OnChange();
        }

        void OnDisable()
        {
            this.verticalAlignment.RemoveListener(this.OnChange);
        }

        /// <summary>
        /// The three checks are independent, so a later match overwrites an earlier one; a null
        /// alignment counts as neutral, and a value that matches none of them leaves eyesColor
        /// unchanged.
        /// </summary>
        void OnChange()
        {
            // The object cast makes this a reference comparison against the assigned Alignment
            // asset.
            if ((object)this.verticalAlignment.Value == this.alGood)
            {
                this.eyesColor.Value = this.good;
            }
            if ((object)this.alNeutral == this.verticalAlignment.Value || this.verticalAlignment.Value == null)
            {
                this.eyesColor.Value = this.neutral;
            }
            if ((object)this.verticalAlignment.Value == this.alEvil)
            {
                this.eyesColor.Value = this.evil;
            }
        }

    }
}
