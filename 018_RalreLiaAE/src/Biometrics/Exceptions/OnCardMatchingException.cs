/*
 * Carries the number of on-card match tries the card still allows after a failed MatchOnCard
 * verification.
 */
using System;

namespace RalreLia.AE.Biometrics.Exceptions
{
    public class OnCardMatchingException : Exception
    {
        private int remainingTry;

        public int RemainingTry
        {
            get { return remainingTry; }
        }

        public OnCardMatchingException(string message, int remainingTry) : base(message)
        {
            this.remainingTry = remainingTry;
        }
    }
}
