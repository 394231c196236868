/*
 * Declares an empty internal class in the MissionSystem.Util namespace.
 */
using UnityEngine;

namespace MissionSystem.Util
{
    class LevelEffectControl
    {

    }
}
