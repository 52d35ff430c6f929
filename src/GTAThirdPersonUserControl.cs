using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// One of the player's control behaviours; BombDemining switches it off while the bomb is defused.
    /// </summary>
    public class GTAThirdPersonUserControl : MonoBehaviour
    {
    }
}
