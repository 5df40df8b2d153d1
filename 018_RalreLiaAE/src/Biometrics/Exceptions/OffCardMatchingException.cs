/*
 * Exception carrying a message and an integer score, fixed at construction and read back through
 * Score.
 */
using System;

namespace RalreLia.AE.Biometrics.Exceptions
{
    public class OffCardMatchingException : Exception
    {
        private int score;

        public int Score 
        {
            get { return score;  }
        }

        public OffCardMatchingException(string message,int score)
            : base(message) 
        {
            this.score = score;
        }
    }
}
