/*
 * Gives a lazily cached instance. The first access searches the scene with FindObjectOfType; if
 * none is found it returns null, and the next access searches again.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
    {
        static private DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;

        static public DigitalEyewearBehaviour Instance
        {
            get
            {
                if (mDigitalEyewearBehaviour == null)
                {
                    mDigitalEyewearBehaviour = FindObjectOfType<DigitalEyewearBehaviour>();
                }

                return mDigitalEyewearBehaviour;
            }
        }
    }
}
