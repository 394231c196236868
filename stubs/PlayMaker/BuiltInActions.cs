// Stand-in for the few of PlayMaker's own actions (HutongGames.PlayMaker.Actions, PlayMaker
// plug-in) that the tree's monster machines use: Float Compare (sends equal / lessThan /
// greaterThan by comparing two floats), Activate Game Object, Send Message (calls a method by
// name on the owner or another GameObject, as MonsterControl's death path is called, with its one
// parameter if any), Get Position (into a Vector3 variable), Next Frame Event, Wait, Move Towards
// and Call Method (a behaviour's method with its parameters, FsmVar). A view declares them in an
// FSM's states (see PlayMakerFSM).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FunctionCall
    {
        public string FunctionName = "";
        // the one parameter sent with the message: "None", "int", "float", "string" or "Vector3"
        public string ParameterType = "None";
        public FsmInt IntParameter;
        public FsmFloat FloatParameter;
        public FsmString StringParameter;
        public FsmVector3 Vector3Parameter;

        // the parameter's value; a named one is the FSM's variable of that name
        internal object ParameterIn(FsmVariables variables)
        {
            switch (ParameterType)
            {
                case "int": return ((FsmInt)Bound(variables, IntParameter)).Value;
                case "float": return ((FsmFloat)Bound(variables, FloatParameter)).Value;
                case "string": return ((FsmString)Bound(variables, StringParameter)).Value;
                case "Vector3": return ((FsmVector3)Bound(variables, Vector3Parameter)).Value;
                default: return null;
            }
        }

        static NamedVariable Bound(FsmVariables variables, NamedVariable v)
        {
            return string.IsNullOrEmpty(v.Name) ? v : (variables.Find(v.Name, v.GetType()) ?? v);
        }
    }
}

namespace HutongGames.PlayMaker.Actions
{
    public class FloatCompare : FsmStateAction
    {
        public FsmFloat float1;
        public FsmFloat float2;
        public FsmFloat tolerance;
        public FsmEvent equal;
        public FsmEvent lessThan;
        public FsmEvent greaterThan;
        public bool everyFrame;

        public override void OnEnter()
        {
            DoCompare();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate() { DoCompare(); }

        void DoCompare()
        {
            if (Mathf.Abs(float1.Value - float2.Value) <= tolerance.Value) Fsm.Event(equal);
            else if (float1.Value < float2.Value) Fsm.Event(lessThan);
            else Fsm.Event(greaterThan);
        }
    }

    public class SendMessage : FsmStateAction
    {
        public enum MessageType { SendMessage, SendMessageUpwards }

        public FsmOwnerDefault gameObject;
        public MessageType delivery;
        public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;
        public FunctionCall functionCall;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null && functionCall != null)
            {
                if (delivery == MessageType.SendMessageUpwards) go.SendMessageUpwards(functionCall.FunctionName, functionCall.ParameterIn(Fsm.Variables), options);
                else go.SendMessage(functionCall.FunctionName, functionCall.ParameterIn(Fsm.Variables), options);
            }
            Finish();
        }
    }

    // Get Position: stores the GameObject's world (or local) position in a Vector3 variable
    public class GetPosition : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmVector3 vector;
        public Space space = Space.World;
        public bool everyFrame;

        public override void OnEnter()
        {
            DoGet();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate() { DoGet(); }

        void DoGet()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null) vector.Value = space == Space.World ? go.transform.position : go.transform.localPosition;
        }
    }

    // Activate Game Object: activates (or deactivates) a GameObject, as a monster's machine shows
    // its model when it comes
    public class ActivateGameObject : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmBool activate;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go != null) go.SetActive(activate.Value);
            Finish();
        }
    }

    // Next Frame Event: sends the event on the next frame (a state that loops through it runs its
    // actions once a frame)
    public class NextFrameEvent : FsmStateAction
    {
        public FsmEvent sendEvent;

        public override void OnUpdate()
        {
            Finish();
            Fsm.Event(sendEvent);
        }
    }

    // Wait: after time seconds of the game's time sends finishEvent, if set, and finishes
    public class Wait : FsmStateAction
    {
        public FsmFloat time;
        public FsmEvent finishEvent;
        float waited;

        public override void OnEnter() { waited = 0f; }
        public override void OnUpdate()
        {
            waited += Time.deltaTime;
            if (waited < time.Value) return;
            Finish();
            if (finishEvent != null) Fsm.Event(finishEvent);
        }
    }
}

namespace HutongGames.PlayMaker
{
    public enum VariableType { Float, Int, Bool, String, Vector3 }

    // a value of any of PlayMaker's variable types (Call Method's parameters): its own value, or
    // the FSM's variable named variableName
    [Serializable]
    public class FsmVar
    {
        public VariableType type;
        public string variableName = "";
        public float floatValue;
        public int intValue;
        public bool boolValue;
        public string stringValue = "";
        public Vector3 vector3Value;

        internal object GetValue(FsmVariables variables)
        {
            switch (type)
            {
                case VariableType.Float: return Named<FsmFloat>(variables)?.Value ?? floatValue;
                case VariableType.Int: return Named<FsmInt>(variables)?.Value ?? intValue;
                case VariableType.Bool: return Named<FsmBool>(variables)?.Value ?? boolValue;
                case VariableType.String: return Named<FsmString>(variables)?.Value ?? stringValue;
                default: return Named<FsmVector3>(variables)?.Value ?? vector3Value;
            }
        }

        T Named<T>(FsmVariables variables) where T : NamedVariable
        {
            return string.IsNullOrEmpty(variableName) ? null : (T)variables.Find(variableName, typeof(T));
        }
    }
}

namespace HutongGames.PlayMaker.Actions
{
    // Call Method: calls a public method of a behaviour with any number of parameters (Send
    // Message takes one at most), once or every frame; a view names the behaviour as
    // "path.Component"
    public class CallMethod : FsmStateAction
    {
        public FsmObject behaviour;
        public FsmString methodName;
        public FsmVar[] parameters = new FsmVar[0];
        public FsmVar storeResult;
        public bool everyFrame;

        public override void OnEnter()
        {
            DoCall();
            if (!everyFrame) Finish();
        }

        public override void OnUpdate() { DoCall(); }

        void DoCall()
        {
            object target = behaviour.Value;
            if (target == null) { LogWarning("no behaviour"); return; }
            System.Reflection.MethodInfo method = target.GetType().GetMethod(methodName.Value, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
                null, Array.ConvertAll(parameters, p => p.GetValue(Fsm.Variables).GetType()), null);
            if (method == null) { LogWarning("no method " + methodName.Value + " on " + target); return; }
            object result = method.Invoke(target, Array.ConvertAll(parameters, p => p.GetValue(Fsm.Variables)));
            if (storeResult != null && !string.IsNullOrEmpty(storeResult.variableName) && result != null)
            {
                NamedVariable v = Fsm.Variables.Find(storeResult.variableName, VariableOf(storeResult.type));
                if (v != null) v.GetType().GetProperty("Value").SetValue(v, result);
            }
        }

        static Type VariableOf(VariableType type)
        {
            switch (type)
            {
                case VariableType.Float: return typeof(FsmFloat);
                case VariableType.Int: return typeof(FsmInt);
                case VariableType.Bool: return typeof(FsmBool);
                case VariableType.String: return typeof(FsmString);
                default: return typeof(FsmVector3);
            }
        }
    }
}

namespace HutongGames.PlayMaker.Actions
{
    // Move Towards: moves a GameObject each frame toward a target object (plus targetPosition as an
    // offset) or toward targetPosition, at most maxSpeed a second; within finishDistance it sends
    // finishEvent, if set, and finishes
    public class MoveTowards : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmGameObject targetObject;
        public FsmVector3 targetPosition;
        public FsmFloat maxSpeed;
        public FsmFloat finishDistance;
        public FsmEvent finishEvent;

        public override void OnUpdate()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null) return;
            Vector3 target = targetObject.Value != null ? targetObject.Value.transform.position + targetPosition.Value : targetPosition.Value;
            go.transform.position = Vector3.MoveTowards(go.transform.position, target, maxSpeed.Value * Time.deltaTime);
            if (finishEvent != null && Vector3.Distance(go.transform.position, target) <= finishDistance.Value)
            {
                Finish();
                Fsm.Event(finishEvent);
            }
        }
    }
}
