/*
 * Owns a directory and deletes it, with all its contents, on Dispose. The directory is either one
 * newly created under the temp folder or an existing one passed to FromExistingPath. Path throws
 * once the object is disposed.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace FendaVia.Renrivan.IO
{
    public sealed class TemporaryDirectory : IDisposable
    {
        private readonly string path;
        private bool isDisposed;

        public TemporaryDirectory()
            : this(PathHelper.CreateRandomTemporaryDirectory())
        {
        }

        private TemporaryDirectory(string path)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(path, "path");

            // The path is stored in full form so later use does not depend on the current
            // directory.
            this.path = System.IO.Path.GetFullPath(path);
        }

        public string Path
        {
            get
            {
                CheckObjectState();
                return path;
            }
        }

        public static TemporaryDirectory FromExistingPath(string path)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(path, "path");

            if (!Directory.Exists(path))
                throw new ArgumentException(IOResources.PathNotExists, "path");

            return new TemporaryDirectory(path);
        }

        public void Dispose()
        {
            if (!isDisposed)
            {
                DeletePath();
                isDisposed = true;
            }
        }

        /// <summary>
        /// Makes up to ten delete attempts, with a two-second pause after each IO or access
        /// failure. The finally counts every attempt, and failures of those two kinds never reach
        /// the caller. Being async void, it returns to Dispose at the first pause, and the retries
        /// go on in the background.
        /// </summary>
        private async void DeletePath()
        {
            var attempt = 0;
            while (attempt < 10)
            {
                try
                {
                    Directory.Delete(path, true);
                    break;
                }
                catch (IOException)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
                    continue;
                }
                catch (UnauthorizedAccessException)
                {
                    await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
                    continue;
                }
                finally
                {
                    attempt++;
                }
            }
        }

        private void CheckObjectState()
        {
            if (isDisposed)
                throw ExceptionHelper.CreateObjectDisposed(this);
        }
    }
}
