/*
 * Base class for model objects. Each new instance gets a fresh GUID string as its Id, and
 * ObservableObject supplies the change notification.
 */
using EthCord.Helpers;
using System;

namespace EthCord.Models
{
    public class BaseDataObject : ObservableObject
    {
        public BaseDataObject()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public DateTimeOffset UpdatedAt { get; set; }

        public string AzureVersion { get; set; }
    }
}
