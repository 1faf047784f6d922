// ReSharper disable once CheckNamespace
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TesterInformation.Helper
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Controls;

    /// <summary>
    /// Turns plain text into a read-only rich text box: lines starting with the bullet marker
    /// become list items, and all other lines go into paragraphs, one line per line break.
    /// </summary>
    internal static class ContentControlHelper
    {
        private const string AnnotationString = "* ";
        private const string BulletPointString = "• ";
        private const int DefaultFontSize = 14;
        private const int DefaultLineHeight = 20;

        private static readonly TextAlignment DefaultAlignment = TextAlignment.Left;
        /// <summary>
        /// Resolves the Segoe UI family from the Fonts folder in the application's resources.
        /// </summary>
        private static readonly FontFamily DefaultFontFamily = new FontFamily(new Uri("pack://application:,,,/"), "./Fonts/#Segoe UI");
        private static readonly SolidColorBrush DefaultBrush = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// The box is read-only and borderless; with IsDocumentEnabled false, user interface
        /// elements inside the document are not interactive.
        /// </summary>
        internal static RichTextBox FillRichTextBoxWithList(string inputString)
        {
            return new RichTextBox(GetFilledFlowDocument(inputString))
            {
                IsDocumentEnabled = false,
                IsReadOnly = true,
                BorderThickness = new Thickness(0)
            };
        }

        /// <summary>
        /// Adds the open list to the document and clears it, so the next bullet starts a new list;
        /// does nothing while a paragraph is open.
        /// </summary>
        private static void CloseListIfNeeded(ref FlowDocument flowDocument, ref List currentList, bool isCurrentlyInsideAList)
        {
            if (isCurrentlyInsideAList && currentList is not null)
            {
                flowDocument.Blocks.Add(currentList);
                currentList = null;
            }
        }

        /// <summary>
        /// Counterpart for paragraphs, acting only when not inside a list.
        /// </summary>
        private static void CloseParagraphIfNeeded(ref FlowDocument flowDocument, ref Paragraph currentParagraph, bool isCurrentlyInsideAList)
        {
            if (!isCurrentlyInsideAList && currentParagraph is not null)
            {
                flowDocument.Blocks.Add(currentParagraph);
                currentParagraph = null;
            }
        }

        private static FlowDocument CreateNewFlowDocument()
        {
            return new FlowDocument
            {
                FontSize = DefaultFontSize,
                LineHeight = DefaultLineHeight,
                FontFamily = DefaultFontFamily,
                Foreground = DefaultBrush,
                TextAlignment = DefaultAlignment
            };
        }

        private static FlowDocument GetFilledFlowDocument(string inputString)
        {
            var flowDocument = CreateNewFlowDocument();
            // At most one of the open paragraph and open list is in use at a time, and blocks are
            // added only when closed, so their order in the document follows the input.
            Paragraph? currentParagraph = null;
            List? currentList = null;
            var isCurrentlyInsideAList = false;
            using (var reader = new StringReader(inputString))
            {
                string? line;
                // Example: "Intro", "• A", "• B", "* Note" yields a paragraph "Intro", a list of A
                // and B, then a paragraph "* Note". Empty input adds no block.
                while ((line = reader.ReadLine()) is not null)
                {
                    if (line.StartsWith(BulletPointString))
                    {
                        // The flag is read before it is set, so this closes a paragraph only when
                        // the previous line was not a bullet.
                        CloseParagraphIfNeeded(ref flowDocument, ref currentParagraph, isCurrentlyInsideAList);
                        isCurrentlyInsideAList = true;
                        HandleList(ref currentList);
                        // The marker is dropped from list text, while lines in the other two
                        // branches keep theirs.
                        var text = line.Substring(BulletPointString.Length);
                        currentList.ListItems.Add(new ListItem(new Paragraph(new Run(text))));
                    }
                    else if (line.StartsWith(AnnotationString))
                    {
                        CloseListIfNeeded(ref flowDocument, ref currentList, isCurrentlyInsideAList);
                        isCurrentlyInsideAList = false;
                        HandleParagraph(ref currentParagraph);
                        currentParagraph.Inlines.Add(new Run(line));
                    }
                    else
                    {
                        // Any other line, blank ones included, goes into the open paragraph as a
                        // run.
                        CloseListIfNeeded(ref flowDocument, ref currentList, isCurrentlyInsideAList);
                        isCurrentlyInsideAList = false;
                        HandleParagraph(ref currentParagraph);
                        currentParagraph.Inlines.Add(new Run(line));
                    }
                }
            }

            // Flushes whichever block is still open; the flag lets only one of these two calls
            // act.
            CloseListIfNeeded(ref flowDocument, ref currentList, isCurrentlyInsideAList);
            CloseParagraphIfNeeded(ref flowDocument, ref currentParagraph, isCurrentlyInsideAList);
            return flowDocument;
        }

        private static void HandleList(ref List? currentList)
        {
            currentList ??= new List();
        }

        /// <summary>
        /// Every line after the first in a paragraph is preceded by a LineBreak, so consecutive
        /// lines stay in one paragraph but on separate lines.
        /// </summary>
        private static void HandleParagraph(ref Paragraph? currentParagraph)
        {
            currentParagraph ??= new Paragraph();
            if (currentParagraph.Inlines.Count > 0)
                currentParagraph.Inlines.Add(new LineBreak());
        }
    }
}
