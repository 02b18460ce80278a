// Stand-in for the EO.WebBrowser browser engine (EO.Base, EO.WebBrowser, EO.WebEngine): a WebView created on a window
// handle "loads" the Url set on it: shortly after, on the window's thread where there is one, it raises LoadCompleted,
// or LoadFailed when the Url names a file that does not exist. Nothing is fetched or drawn. EO.WebEngine is imported by
// the callers, nothing is used from it.
namespace EO.Base
{
    using System;

    public class ExceptionEventArgs : EventArgs
    {
        internal ExceptionEventArgs(Exception error)
        {
            ErrorException = error;
        }

        public Exception ErrorException { get; }
    }

    public static class Runtime
    {
        public delegate void ExceptionHandler(object sender, ExceptionEventArgs e);

        public static event ExceptionHandler Exception;

        internal static void Raise(object sender, Exception error)
        {
            ExceptionHandler handler = Exception;
            if (handler != null)
                handler(sender, new ExceptionEventArgs(error));
        }
    }
}

namespace EO.WebEngine
{
    internal static class Namespace
    {
    }
}

namespace EO.WebBrowser
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public class LoadCompletedEventArgs : EventArgs
    {
    }

    public class LoadFailedEventArgs : EventArgs
    {
        internal LoadFailedEventArgs(string errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public string ErrorCode { get; }
        public string ErrorMessage { get; }
    }

    public class CertificateErrorEventArgs : EventArgs
    {
        public string Url { get; internal set; }
        public int ErrorCode { get; internal set; }
        public string ResourceType { get; internal set; }
    }

    public class FileDialogEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class JSDialogEventArgs : EventArgs
    {
        public void OK()
        {
        }
    }

    public class WebView : IDisposable
    {
        public delegate void LoadCompletedHandler(object sender, LoadCompletedEventArgs e);
        public delegate void LoadFailedHandler(object sender, LoadFailedEventArgs e);
        public delegate void CertificateErrorHandler(object sender, CertificateErrorEventArgs e);
        public delegate void FileDialogHandler(object sender, FileDialogEventArgs e);
        public delegate void JSDialogHandler(object sender, JSDialogEventArgs e);

        private const int LoadDelayMs = 50;
        private readonly object sync = new object();
        private Control host;
        private string url = string.Empty;
        private int loadNumber;
        private bool disposed;

        public event LoadCompletedHandler LoadCompleted;
        public event LoadFailedHandler LoadFailed;
        public event CertificateErrorHandler CertificateError;
        public event FileDialogHandler FileDialog;
        public event JSDialogHandler JSDialog;

        public bool IsCreated { get; private set; }

        public void Create(IntPtr handle)
        {
            if (IsCreated || disposed)
                throw new InvalidOperationException("The WebView is already created or disposed.");
            host = Control.FromHandle(handle);
            IsCreated = true;
        }

        public string Url
        {
            get { lock (sync) return url; }
            set
            {
                int number;
                lock (sync)
                {
                    if (!IsCreated || disposed)
                        throw new InvalidOperationException("The WebView is not created.");
                    url = value ?? string.Empty;
                    number = ++loadNumber;
                }
                if (url.Length > 0)
                {
                    string target = url;
                    ThreadPool.QueueUserWorkItem(_ => Load(number, target));
                }
            }
        }

        private void Load(int number, string target)
        {
            Thread.Sleep(LoadDelayMs);
            string missing = MissingFile(target);
            Action raise = () =>
            {
                lock (sync)
                {
                    if (disposed || number != loadNumber)
                        return;
                }
                try
                {
                    if (missing != null)
                    {
                        LoadFailedHandler failed = LoadFailed;
                        if (failed != null)
                            failed(this, new LoadFailedEventArgs("FileNotFound", "File not found: " + missing));
                    }
                    else
                    {
                        LoadCompletedHandler completed = LoadCompleted;
                        if (completed != null)
                            completed(this, new LoadCompletedEventArgs());
                    }
                }
                catch (Exception e)
                {
                    EO.Base.Runtime.Raise(this, e);
                }
            };
            Control control = host;
            if (control != null && control.IsHandleCreated && !control.IsDisposed)
            {
                try
                {
                    control.BeginInvoke(raise);
                    return;
                }
                catch (InvalidOperationException)
                {
                }
            }
            raise();
        }

        private static string MissingFile(string target)
        {
            Uri uri;
            string path = null;
            if (Uri.TryCreate(target, UriKind.Absolute, out uri))
            {
                if (uri.IsFile)
                    path = uri.LocalPath;
            }
            else if (Path.IsPathRooted(target))
            {
                path = target;
            }
            return path != null && !File.Exists(path) ? path : null;
        }

        public void Dispose()
        {
            lock (sync)
            {
                disposed = true;
                IsCreated = false;
                host = null;
            }
        }
    }
}
