/*
 * Searches an exception and its inner exceptions for a given type. One pair of overloads answers
 * yes or no, and the other pair returns the first match. The AggregateException overloads check
 * each of its InnerExceptions in order by passing it to the single-exception version. That version
 * follows the InnerException chain recursively until it ends in null.
 */
using System;

namespace FieldSheet.Utilities
{
    public static class ExceptionUtilities
    {
        /// <summary>
        /// Matches only the exact type, so a derived exception does not count, unlike in GetFirst.
        /// A null exception, or reaching the end of the chain, gives false.
        /// </summary>
        public static bool Contains(Type exceptionType, Exception ex)
        {
            if (ex == null)
            {
                return false;
            }

            if (ex.GetType() == exceptionType)
            {
                return true;
            }

            // This recursive call binds to the Exception overload even when the inner exception is
            // an AggregateException, so only that aggregate's InnerException is followed from
            // here.
            return Contains(exceptionType, ex.InnerException);
        } // public static bool Contains(Type exceptionType, Exception ex)

        public static bool Contains(Type exceptionType, AggregateException aggregateException)
        {
            foreach (Exception innerException in aggregateException.InnerExceptions)
            {
                if (Contains(exceptionType, innerException))
                {
                    return true;
                }
            }

            return false;
        } // public static bool Contains(Type exceptionType, AggregateException aggregateException)

        public static T GetFirst<T>(Exception ex) where T : Exception
        {
            if (ex == null)
            {
                return default(T);
            }

            // Uses 'as', so a subclass of T also matches; for example, asking for IOException
            // finds a FileNotFoundException.
            T typedException = ex as T;
            if (typedException != null)
            {
                return typedException;
            }

            return GetFirst<T>(ex.InnerException);
        } // public static T GetFirst<T>(Exception ex) where T : Exception

        /// <summary>
        /// Returns the match found under the first inner exception that has one, or null when none
        /// do or the list is empty.
        /// </summary>
        public static T GetFirst<T>(AggregateException aggregateException) where T : Exception
        {
            T firstException = null;
            foreach (Exception innerException in aggregateException.InnerExceptions)
            {
                firstException = GetFirst<T>(innerException);
                if (firstException != null)
                {
                    break;
                }
            }

            return firstException;
        } // public static T GetFirst<T>(AggregateException aggregateException) where T : Exception
    } // public static class ExceptionUtilities
} // namespace FieldSheet.Utilities
