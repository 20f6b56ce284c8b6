namespace Outlook.WorkItems.Extension.Managers.TeamPortal
{
    using System;

    using System.Web;

    /// <summary>
    /// Provides Utilities for working with <see cref="Uri"/> instances.
    /// </summary>
    internal static class UriUtility
    {
        #region Methods

        /// <summary>
        /// Extends the behavior of <see cref="Uri"/> with URI combination that allows the supplied relativePath to start with a forward slash (/)
        /// (meaning absolute path) but interpret the supplied URI as relative.
        /// </summary>
        /// <param name="baseUri"> base URI that will contain the <paramref name="relativePath"/> URI. </param>
        /// <param name="relativePath"> relative URI that will be combined using the <paramref name="baseUri"/>. </param>
        /// <param name="treatAbsolutePathAsRelative"> determines whether an absolute Path (one that starts with a forward slash) should be treated as relative Uri. </param>
        /// <returns> </returns>
        internal static Uri Combine(string baseUri, string relativePath, bool treatAbsolutePathAsRelative)
        {
            // baseUri must be an absolute URI, otherwise the Uri constructor throws.
            Uri uri = new Uri(baseUri);
            return Combine(uri, relativePath, treatAbsolutePathAsRelative);
        }

        /// <summary>
        /// Extends the behavior of <see cref="Uri"/> with URI combination that allows the supplied relativePath to start with a forward slash (/)
        /// (meaning absolute path) but interpret the supplied URI as relative.
        /// </summary>
        /// <param name="baseUri"> base URI that will contain the <paramref name="relativePath"/> URI. </param>
        /// <param name="relativePath"> relative URI that will be combined using the <paramref name="baseUri"/>. </param>
        /// <param name="treatAbsolutePathAsRelative"> determines whether an absolute Path (one that starts with a forward slash) should be treated as relative Uri. </param>
        /// <returns> </returns>
        internal static Uri Combine(Uri baseUri, string relativePath, bool treatAbsolutePathAsRelative)
        {
            if (baseUri == null)
            {
                throw new ArgumentNullException("baseUri");
            }

            if (relativePath == null)
            {
                throw new ArgumentNullException("relativePath");
            }

            // instantiate a UriBuilder to have access to UriBuilder.Path
            var uriBuilder = new UriBuilder(baseUri);

            // ensure that the path does not end with a forward slash(/).
            uriBuilder.Path = uriBuilder.Path.TrimEnd('/');

            // ensure that the path ends with a forward slash(/).
            uriBuilder.Path = VirtualPathUtility.AppendTrailingSlash(uriBuilder.Path);

            // A leading slash would resolve against the host root and drop the base path. All
            // leading slashes are trimmed, so "//web" becomes "web".
            if (relativePath.StartsWith("/"))
            {
                if (!treatAbsolutePathAsRelative)
                {
                    throw new ArgumentException("AbsoluteVirtualPathNotAllowed", "relativePath");
                }

                // remove the forward slashes so the relativePath becomes relative.
                relativePath = relativePath.TrimStart('/');
            }

            return new Uri(uriBuilder.Uri, new Uri(relativePath, UriKind.Relative));
        }

        #endregion
    }
}
