/*
 * Event data that hands one MessageParameter to event handlers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Seltefen.Models
{
    public class MessageParameterEvent : EventArgs
    {
        public MessageParameter MessageParameter { get; set; }
    }
}
