using System;

namespace MineVel
{
    /// <summary>Loads the OCR engine from the engine folder and lets it go on Dispose.</summary>
    class EngineLoader : IDisposable
    {
        public FREngine.IEngine Engine;

        public EngineLoader(string enginePath)
        {
            Engine = new FREngine.Engine(enginePath);
        }

        public void Dispose()
        {
            Engine = null;
        }
    }
}
