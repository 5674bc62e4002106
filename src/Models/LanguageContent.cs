/*
 * Holds a list of RadioButtonContent options, each an Id with Content.
 */
using System.Collections.Generic;

namespace LorraRo.Models
{
    public class LanguageContent
    {
        public List<RadioButtonContent> Languages { get; set; }
    }
}
