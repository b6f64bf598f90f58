// Stand-in for the host's library DentalConfig.Utils: exception messages for the log.
using System;
using System.Collections.Generic;

namespace DentalConfig.Utils {
    public static class ExceptionHelper {
        /// <summary>
        /// The message of the exception and of each inner one, a line each.
        /// </summary>
        public static string GetExceptionMessageIncludingInnerExceptions(Exception ex) {
            var messages = new List<string>();
            for (var e = ex; e != null; e = e.InnerException) {
                messages.Add(e.Message);
            }

            return string.Join(Environment.NewLine, messages);
        }
    }
}
