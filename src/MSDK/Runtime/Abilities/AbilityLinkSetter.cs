/*
 * Sets a fixed ability as the context of a link trigger each time the component is enabled.
 */
using Rentetor.Tools;
using Rentetor.Tools.GUI.Popups;
using UnityEngine;

namespace Rentetor.MetalSlug.Abilities
{
    class AbilityLinkSetter : MonoBehaviour
    {
        [SerializeField] Ability _ability;
        [SerializeField] LinkTrigger _link;

        private void OnEnable()
        {
            _link.SetContext(_ability);
        }
    }
}
