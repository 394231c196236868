// Stand-in for PlayMaker's action attributes (HutongGames.PlayMaker, PlayMaker plug-in): editor
// markers only; they hold their arguments.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Only the Animation hint is declared in this stub, unlike PlayMaker, whose UIHint lists many
    /// more hints.
    /// </summary>
    public enum UIHint { Animation }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string Text;
        public TooltipAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public readonly Type Type0;
        public CheckForComponentAttribute(Type type0) { Type0 = type0; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TitleAttribute : Attribute
    {
        public readonly string Text;
        public TitleAttribute(string text) { Text = text; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public readonly UIHint Hint;
        public UIHintAttribute(UIHint hint) { Hint = hint; }
    }
}
