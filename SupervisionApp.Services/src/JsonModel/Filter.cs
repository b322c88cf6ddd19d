/*
 * JSON shapes for the filter-level defaults. ChildUserService searches FilterLevels by Name to
 * pick an Id.
 */
using System.Collections.Generic;

namespace SupervisionApp.Services.Api.JsonModel
{
    internal class FilterLevel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Bound to the JSON key "max_age".
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("max_age")]
        public int MaxAge { get; set; }
    }

    internal class FilterLevelsResponse
    {
        [System.Text.Json.Serialization.JsonPropertyName("filter_levels")]
        public List<FilterLevel> FilterLevels { get; set; }
    }
}
