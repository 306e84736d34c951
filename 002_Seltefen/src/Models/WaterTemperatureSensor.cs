/*
 * Adds nothing to TemperatureSensor; NotMapped keeps Entity Framework from mapping it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Seltefen.Models
{
    [NotMapped]
    public class WaterTemperatureSensor : TemperatureSensor
    {
        public WaterTemperatureSensor() { }
    }
}
