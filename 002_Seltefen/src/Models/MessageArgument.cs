/*
 * Join entity placing an argument inside a message at a given position. The key spans CodMessage,
 * CodArgument and Position, so the same argument can appear several times in one message at
 * different positions.
 */
namespace Seltefen.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Xml.Serialization;

    public class MessageArgument
    {
        [Key]
        [Column(Order = 0)]
        public string CodMessage { get; set; }

        [Key]
        [Column(Order = 1)]
        public string CodArgument { get; set; }

        public Message Message { get; set; }

        public Argument Argument { get; set; }

        [Key]
        [Column(Order = 2)]
        public int Position { get; set; }
    }
}
