/*
 * Declares an empty internal class with no members or behaviour.
 */
using System;

namespace RowingUI.Scripts.UI
{
    class ModellevelShowUI
    {
    }
}
