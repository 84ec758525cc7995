/*
 * Pairs an error type with its message. Both can be set only by a constructor, and the
 * parameterless one gives ErrorType.None with a null message.
 */
using SPO.Validation;
using System;
using System.Xml.Serialization;

namespace SPO.DataClass
{
    [Serializable]
    public class ErrorMessageItem
    {
        public ErrorType Type { get; private set; }

        public string Message { get; private set; }

        public ErrorMessageItem(ErrorType _errorType, string _errorMessage)
        {
            Message = _errorMessage;
            Type = _errorType;
        }

        public ErrorMessageItem()
        {
            Message = null;
            Type = ErrorType.None;
        }



    }
}
