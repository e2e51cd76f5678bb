/*
 * Defines string modifiers that rewrite a value in place through a ref parameter. Each Modificator
 * subclass implements Apply to replace, encode, change case, trim, or supply a fallback. The
 * caller's variable holds the altered string afterwards, and the params array carries any
 * arguments, which only DEFAULT reads. None of the subclasses here reads the Parameters hashtable.
 */
using System;
using System.Collections;

namespace TORVIRIA
{
    public abstract class Modificator
    {
        //Use this for future modificator
        public abstract void Apply(ref string Value, params string[] Parameters);


        //It contains all the values for its parameters.. be careful cause sometimes, there could be missing elements specially in the default modifier
        protected Hashtable _parameters = new Hashtable();
        public Hashtable Parameters
        {
            get { return _parameters; }
        }
    }


    //Replace NewLines with HTML BR tags
    internal class NL2BR : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            // Only "\n" is replaced, so "\r\n" becomes "\r<br>".
            Value = Value.Replace("\n", "<br>");
        }
    }

    //Escape HTML Tags
    internal class HTMLENCODE : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            // Ampersands go first, because encoding them later would turn the "&lt;" and "&gt;"
            // just produced into "&amp;lt;". Quotes are left as they are.
            Value = Value.Replace("&", "&amp;");
            Value = Value.Replace("<", "&lt;");
            Value = Value.Replace(">", "&gt;");
        }
    }

    //UPPERCASE
    internal class UPPER : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            Value = Value.ToUpper();
        }
    }

    //lowercase
    internal class LOWER : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            Value = Value.ToLower();
        }
    }

    //trim
    internal class TRIM : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            Value = Value.Trim();
        }
    }

    //trimend
    internal class TRIMEND : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            Value = Value.TrimEnd();
        }
    }

    //trimstart
    internal class TRIMSTART : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            Value = Value.TrimStart();
        }
    }

    internal class DEFAULT : Modificator
    {
        public override void Apply(ref string Value, params string[] Parameters)
        {
            // A null, empty or whitespace-only value becomes Parameters[0], so at least one
            // parameter must be passed whenever this can trigger, or the indexing throws. This is
            // the only modifier here that accepts a null Value.
            if(Value == null || Value.Trim() == String.Empty) Value = Parameters[0];
        }
    }
}
