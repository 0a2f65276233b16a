/*
 * Drives a two-page pager for one document, with a header page and a detail page. Both fragments
 * are built once in the constructor from the document id and exposed as properties, so the host
 * reaches the same instances the pager shows. GetItem returns those instances and
 * GetPageTitleFormatted returns the matching tab titles.
 */
using System;

using AndroidX.Fragment.App;
using Java.Lang;


namespace PricesCheck
{
    class PsychologicalPagerAdapter : FragmentPagerAdapter
    {
        public PsychologicalHeaderFragment PsychologicalHeaderFragment { get; set; }
        public PsychologicalDetailedFragment PsychologicalDetailedFragment { get; set; }

        public PsychologicalPagerAdapter(FragmentManager fragmentManager, int documentId) : base(fragmentManager)
        {
            PsychologicalHeaderFragment = new PsychologicalHeaderFragment(documentId);
            PsychologicalDetailedFragment = new PsychologicalDetailedFragment(documentId);
        }

        /// <summary>
        /// Must match the cases in GetItem and GetPageTitleFormatted; Count keeps the pager on
        /// positions 0 and 1.
        /// </summary>
        public override int Count => 2;

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                    return PsychologicalHeaderFragment;
                case 1:
                    return PsychologicalDetailedFragment;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Titles are returned as Java strings because this override must return an ICharSequence;
        /// other positions fall back to the base title.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case 0:
                    return new Java.Lang.String("Шапка");
                case 1:
                    return new Java.Lang.String("Детально");
                default:
                    return base.GetPageTitleFormatted(position);
            }
        }
    }
}
