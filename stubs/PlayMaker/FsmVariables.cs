// Stand-in for PlayMaker's variables (HutongGames.PlayMaker, PlayMaker plug-in): each FsmX holds
// its Value, converts from a plain value as PlayMaker's do, and may be named; FsmVariables finds
// an FSM's named variables; FsmOwnerDefault names the owner or another GameObject; FsmEvent is a
// named event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable
    {
        public string Name { get; set; }
        public bool IsNone { get; set; }

        protected NamedVariable() { Name = ""; }
        protected NamedVariable(string name) { Name = name ?? ""; }

        // a copy for an FSM copied with its GameObject; engine objects are mapped into the copy
        internal virtual NamedVariable CloneWith(Func<UnityEngine.Object, UnityEngine.Object> remap) { return (NamedVariable)MemberwiseClone(); }
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        public float Value { get; set; }
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    [Serializable]
    public class FsmInt : NamedVariable
    {
        public int Value { get; set; }
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        public bool Value { get; set; }
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        public string Value { get; set; }
        public FsmString() { Value = ""; }
        public FsmString(string name) : base(name) { Value = ""; }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    [Serializable]
    public class FsmVector2 : NamedVariable
    {
        public Vector2 Value { get; set; }
        public FsmVector2() { }
        public FsmVector2(string name) : base(name) { }
        public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
    }

    [Serializable]
    public class FsmVector3 : NamedVariable
    {
        public Vector3 Value { get; set; }
        public FsmVector3() { }
        public FsmVector3(string name) : base(name) { }
        public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
    }

    [Serializable]
    public class FsmGameObject : NamedVariable
    {
        public GameObject Value { get; set; }
        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }
        public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
        internal override NamedVariable CloneWith(Func<UnityEngine.Object, UnityEngine.Object> remap)
        {
            var c = (FsmGameObject)MemberwiseClone();
            c.Value = (GameObject)remap(Value);
            return c;
        }
    }

    [Serializable]
    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value { get; set; }
        public FsmObject() { }
        public FsmObject(string name) : base(name) { }
        public static implicit operator FsmObject(UnityEngine.Object value) { return new FsmObject { Value = value }; }
        internal override NamedVariable CloneWith(Func<UnityEngine.Object, UnityEngine.Object> remap)
        {
            var c = (FsmObject)MemberwiseClone();
            c.Value = remap(Value);
            return c;
        }
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    [Serializable]
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject = new FsmGameObject();

        internal FsmOwnerDefault CloneWith(Func<UnityEngine.Object, UnityEngine.Object> remap)
        {
            var c = (FsmOwnerDefault)MemberwiseClone();
            if (GameObject != null) c.GameObject = (FsmGameObject)GameObject.CloneWith(remap);
            return c;
        }
    }

    public class FsmEvent
    {
        public string Name { get; private set; }
        public FsmEvent(string name) { Name = name; }
    }

    [Serializable]
    public class FsmVariables
    {
        /// <summary>
        /// All variable kinds share one list in this stub, where PlayMaker's FsmVariables keeps a
        /// separate array per variable type. A lookup matches the name and the exact runtime type,
        /// so two variables may share a name if their types differ.
        /// </summary>
        [SerializeField] List<NamedVariable> variables = new List<NamedVariable>();

        internal void Add(NamedVariable variable)
        {
            variables.RemoveAll(v => v.Name == variable.Name && v.GetType() == variable.GetType());
            variables.Add(variable);
        }
        internal NamedVariable Find(string name, Type type)
        {
            foreach (NamedVariable v in variables) if (v.Name == name && v.GetType() == type) return v;
            return null;
        }

        /// <summary>
        /// This stub has typed finders for only these five kinds, while PlayMaker's FsmVariables
        /// also has them for its other types, such as int and string. Here those are reached only
        /// through the internal Find.
        /// </summary>
        public FsmFloat FindFsmFloat(string name) { return (FsmFloat)Find(name, typeof(FsmFloat)); }
        public FsmBool FindFsmBool(string name) { return (FsmBool)Find(name, typeof(FsmBool)); }
        public FsmVector3 FindFsmVector3(string name) { return (FsmVector3)Find(name, typeof(FsmVector3)); }
        public FsmGameObject FindFsmGameObject(string name) { return (FsmGameObject)Find(name, typeof(FsmGameObject)); }
        public FsmObject FindFsmObject(string name) { return (FsmObject)Find(name, typeof(FsmObject)); }
    }
}
