/*
 * Holds a file created by GetTempFileName and deletes it on Dispose.
 */
using System;
using System.IO;

namespace FendaVia.Renrivan.IO
{
    public sealed class TemporaryFile : IDisposable
    {
        private string path;

        public TemporaryFile()
        {
            this.path = System.IO.Path.GetTempFileName();
        }

        public string Path
        {
            get
            {
                CheckObjectState();
                return path;
            }
        }

        public void Dispose()
        {
            if (path != null)
            {
                File.Delete(path);
                // Clearing path makes a second Dispose do nothing and makes Path throw from then
                // on.
                path = null;
            }

            GC.SuppressFinalize(this);
        }

        private void CheckObjectState()
        {
            if (path == null)
                throw ExceptionHelper.CreateObjectDisposed(this);
        }
    }
}
