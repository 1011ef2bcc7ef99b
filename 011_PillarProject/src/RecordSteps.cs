/*
 * Keeps RecordStep objects as a stack in an array that starts at ten slots and doubles when full;
 * Pot is both the count and the next free index. Record pops the top and returns that step's own
 * Record result, GetTopStep only peeks, and both throw on an empty stack.
 */
using System;
namespace PillarProject
{
    class RecordSteps
    {
        private RecordStep[] Steps;
        private int Pot;
        
        internal void Add(RecordStep stp)
        {
            if (Pot >= Steps.Length)
            {
                Array.Resize(ref Steps,Steps.Length*2);
            }
            Steps[Pot++] = stp;
        }
        internal RecordStep Record()
        {
            if (Pot == 0)
            {
                throw new Exception("RecordSteps::RecordSteps");
            }
            Pot--;
            RecordStep stp = Steps[Pot];
            // Nulling the vacated slot drops the stack's reference to the popped step.
            Steps[Pot] = null;
            return stp.Record();
        }
       internal RecordStep GetTopStep()
       {
           if (Pot == 0)
           {
               throw new Exception("Did't find top step!");
           }
           int topPot = Pot - 1;
           return Steps[topPot];
       }
        internal int Count
        {
            get { return Pot;  }
        }

        internal void Clear()
        {
            Steps = new RecordStep[10];
            Pot = 0;
        }

        public RecordSteps()
        {
            Steps = new RecordStep[10];
        }
    }
}
