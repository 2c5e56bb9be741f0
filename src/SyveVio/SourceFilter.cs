/*
 * Holds four string lists of headlines, source files, classes and categories to exclude. The
 * constructor sets each list to an empty one, so none of them is null after construction.
 */
using System;
using System.Collections.Generic;

namespace SyveVio
{
    [Serializable]
    public class SourceFilter
    {
        public List<string> ExcludedHeadLines { get; set; }
        public List<string> ExcludedSourceFiles { get; set; }
        public List<string> ExcludedClasses { get; set; }
        public List<string> ExcludedKategories { get; set; }
        public SourceFilter()
        {
            ExcludedHeadLines = new List<string>();
            ExcludedSourceFiles = new List<string>();
            ExcludedClasses = new List<string>();
            ExcludedKategories = new List<string>();
        }
    }
}
