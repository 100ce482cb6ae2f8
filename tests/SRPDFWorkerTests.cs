/*
 * Checks SRPDFWorker.exe in process by calling its entry point with command-line arguments,
 * asserting its return code and the files it writes. The first argument selects the mode; 0 means
 * success and other values are the specific check codes the tests expect. Input PDFs are built
 * with iTextSharp by MakePdf, list files by WriteList, and results are read back with Open and
 * Titles. Each test instance works in its own temporary directory, removed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// SRPDFWorker.exe を実行時と同じく Main(args) から動かし、戻り値と出力を確かめる.
    /// 静的な状態を持つため、このクラスのテストは順に走る.
    /// </summary>
    public class SRPDFWorkerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "srpdf_" + Guid.NewGuid().ToString("N"));

        public SRPDFWorkerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }

        private static int Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SRPDFWorker.exe");
            // ExecuteAssembly runs the exe's Main in this AppDomain and returns its int result,
            // which the tests compare with the expected code.
            return AppDomain.CurrentDomain.ExecuteAssembly(exe, args);
        }

        private string P(string name)
        {
            return Path.Combine(_dir, name);
        }

        // 利用者が渡すWindows形式(\区切り)のパス. MONO_IOMAP=all で実在のパスへ読み替えられる.
        private string WinPath(string name)
        {
            // For example, /tmp/srpdf_x/out.pdf becomes \tmp\srpdf_x\out.pdf.
            return P(name).Replace('/', '\\');
        }

        private string MakePdf(string name, int pages, int[] rotations = null, string userPass = null, string ownerPass = null)
        {
            string path = P(name);
            MemoryStream ms = new MemoryStream();
            Document doc = new Document(PageSize.A4);
            PdfWriter writer = PdfWriter.GetInstance(doc, ms);
            if (ownerPass != null)
            {
                writer.SetEncryption(true, userPass, ownerPass, PdfWriter.ALLOW_PRINTING);
            }
            doc.Open();
            for (int i = 1; i <= pages; i++)
            {
                if (i > 1) doc.NewPage();
                doc.Add(new Paragraph("page " + i));
            }
            doc.Close();
            byte[] data = ms.ToArray();
            if (rotations != null)
            {
                PdfReader reader = new PdfReader(data);
                for (int i = 0; i < rotations.Length; i++)
                {
                    // rotations[i] sets /Rotate on page i+1, since PDF pages start at 1. Pages
                    // beyond the array's length keep no rotation.
                    reader.GetPageN(i + 1).Put(PdfName.Rotate, new PdfNumber(rotations[i]));
                }
                MemoryStream ms2 = new MemoryStream();
                new PdfStamper(reader, ms2).Close();
                reader.Close();
                data = ms2.ToArray();
            }
            File.WriteAllBytes(path, data);
            return path;
        }

        private static PdfReader Open(string path, string pass = "")
        {
            // The password is passed as UTF-8 bytes. A wrong or missing user password makes
            // PdfReader throw BadPasswordException, which the tests rely on.
            return new PdfReader(File.ReadAllBytes(path), Encoding.UTF8.GetBytes(pass));
        }

        private string WriteList(string name, params string[] lines)
        {
            string path = P(name);
            // The lines are joined with CRLF, and a CRLF is added after the last line too.
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", Encoding.GetEncoding("Shift_JIS"));
            return path;
        }

        private static List<string> Titles(IList<System.util.INullValueDictionary<string, object>> bookmarks)
        {
            List<string> titles = new List<string>();
            if (bookmarks == null) return titles;
            foreach (var b in bookmarks)
            {
                titles.Add((string)b["Title"]);
                foreach (string t in Titles(b.ContainsKey("Kids") ? b["Kids"] as IList<System.util.INullValueDictionary<string, object>> : null))
                {
                    titles.Add("  " + t);
                }
            }
            return titles;
        }

        [Fact]
        public void Mode1_EncryptsWithPassword()
        {
            string pdf = MakePdf("a.pdf", 2);
            // Mode 1 takes the password before the file and encrypts the file in place.
            Assert.Equal(0, Run("1", "secret", pdf));
            Assert.Throws<BadPasswordException>(() => Open(pdf));
            PdfReader reader = Open(pdf, "secret");
            Assert.True(reader.IsEncrypted());
            Assert.Equal(2, reader.NumberOfPages);
        }

        [Fact]
        public void Mode1_FailureLeavesSourceIntact()
        {
            // オーナーパスワードのみのPDFは入力チェックを通り、暗号化で失敗する.
            string pdf = MakePdf("owner.pdf", 1, null, "", "owner");
            byte[] before = File.ReadAllBytes(pdf);
            // Return code 30 is expected, and the source bytes must be unchanged.
            Assert.Equal(30, Run("1", "secret", pdf));
            Assert.Equal(before, File.ReadAllBytes(pdf));
        }

        [Fact]
        public void Mode2_SplitsRangeKeepingRotation()
        {
            string pdf = MakePdf("a.pdf", 5, new[] { 0, 90, 180, 270, 0 });
            // Mode 2 arguments: source, its password, first page 2, last page 4, and the output
            // path. That gives 3 pages with source rotations 90, 180 and 270.
            Assert.Equal(0, Run("2", pdf, "", "2", "4", WinPath("out.pdf")));
            PdfReader reader = Open(P("out.pdf"));
            Assert.Equal(3, reader.NumberOfPages);
            // 回転したページは元ページと同じ向きに見えること: 元の(0,0)は表示上の左下.
            string[] expected = { "0 -1 1 0 0 595 cm", "-1 0 0 -1 595 842 cm", "0 1 -1 0 842 0 cm" };
            for (int i = 1; i <= 3; i++)
            {
                Assert.Contains(expected[i - 1], Encoding.ASCII.GetString(reader.GetPageContent(i)));
            }
        }

        [Fact]
        public void Mode3_JoinsTwoFiles()
        {
            string a = MakePdf("a.pdf", 2);
            string b = MakePdf("b.pdf", 3, null, "pw", "pw");
            // Each source is followed by its password; 2 + 3 pages give 5.
            Assert.Equal(0, Run("3", a, "", b, "pw", WinPath("join.pdf")));
            Assert.Equal(5, Open(P("join.pdf")).NumberOfPages);
        }

        [Fact]
        public void Mode4_AddsBookmarksAtEachLevel()
        {
            string pdf = MakePdf("a.pdf", 3);
            // The three numbers before the title place the bookmark: 1 0 0 adds a top level, 1 1 0
            // adds a child, and 1 1 1 adds a grandchild. The fourth call reuses 1 0 0 and is
            // expected to rename the existing top bookmark, keeping its children, rather than add
            // another.
            Assert.Equal(0, Run("4", pdf, "", "1", "0", "0", "Chapter", "1"));
            Assert.Equal(0, Run("4", pdf, "", "1", "1", "0", "Section", "2"));
            Assert.Equal(0, Run("4", pdf, "", "1", "1", "1", "Item", "3"));
            Assert.Equal(0, Run("4", pdf, "", "1", "0", "0", "Renamed", "1"));
            PdfReader reader = Open(pdf);
            Assert.Equal(new[] { "Renamed", "  Section", "    Item" }, Titles(SimpleBookmark.GetBookmark(reader)));
        }

        [Fact]
        public void Mode5_SetsProperties()
        {
            string pdf = MakePdf("a.pdf", 1, null, "pw", "pw");
            // Mode 5 arguments: file, password, item number, value, and for item 20 a key name.
            // Here item 0 sets Title, 20 sets a custom key, and 4 sets CreationDate.
            Assert.Equal(0, Run("5", pdf, "pw", "0", "題名"));
            Assert.Equal(0, Run("5", pdf, "pw", "20", "v1", "Custom"));
            Assert.Equal(0, Run("5", pdf, "pw", "4", "2024/01/02 03:04:05"));
            PdfReader reader = Open(pdf, "pw");
            Assert.Equal("題名", reader.Info["Title"]);
            Assert.Equal("v1", reader.Info["Custom"]);
            // The input "2024/01/02 03:04:05" is expected as a PDF date string with +09'00'
            // appended.
            Assert.Equal("D:20240102030405+09'00'", reader.Info["CreationDate"]);
            Assert.True(reader.IsEncrypted());
            // Item 21 with an empty value and the key is expected to remove the custom entry.
            Assert.Equal(0, Run("5", pdf, "pw", "21", "", "Custom"));
            Assert.False(Open(pdf, "pw").Info.ContainsKey("Custom"));
        }

        [Fact]
        public void Mode6_AddsBookmarksFromList()
        {
            string pdf = MakePdf("a.pdf", 2);
            // Each line holds three placement numbers, the title and the page. The quotes around
            // 表紙 are expected to be stripped, and the third line nests under the second.
            string list = WriteList("l6.txt", "1\t0\t0\t\"表紙\"\t1", "2\t0\t0\t本文\t2", "2\t1\t0\t節\t2");
            Assert.Equal(0, Run("6", pdf, "", list));
            Assert.Equal(new[] { "表紙", "本文", "  節" }, Titles(SimpleBookmark.GetBookmark(Open(pdf))));
        }

        [Fact]
        public void Mode7_SetsPropertiesFromList()
        {
            string a = MakePdf("a.pdf", 1);
            string b = MakePdf("b.pdf", 1, null, "pw", "pw");
            // After the path and password come items in sequence, each item number followed by its
            // value; item 20 also takes a key. The second line therefore sets Key=v and then item
            // 8 with value 1, which the test expects as /PageMode /UseOutlines.
            string list = WriteList("l7.txt", a + "\t\t0\t\"題名\"\t1\t著者", b + "\tpw\t20\tv\tKey\t8\t1");
            Assert.Equal(0, Run("7", list));
            Assert.Equal("題名", Open(a).Info["Title"]);
            Assert.Equal("著者", Open(a).Info["Author"]);
            PdfReader reader = Open(b, "pw");
            Assert.Equal("v", reader.Info["Key"]);
            Assert.Equal(PdfName.Useoutlines, reader.Catalog.Get(PdfName.Pagemode));
        }

        [Fact]
        public void Mode8_WritesFontName()
        {
            // Taking the first installed family avoids depending on one named font, but at least
            // one font must be installed.
            string family = new System.Drawing.Text.InstalledFontCollection().Families[0].Name;
            Assert.Equal(0, Run("8", family, P("font.txt")));
            Assert.Equal(family, File.ReadAllText(P("font.txt")).Trim());
        }

        [Fact]
        public void Mode9_WritesPageCount()
        {
            string pdf = MakePdf("a.pdf", 4);
            // Mode 9 writes the page count as text; Trim ignores a trailing newline.
            Assert.Equal(0, Run("9", pdf, P("count.txt")));
            Assert.Equal("4", File.ReadAllText(P("count.txt")).Trim());
        }

        [Fact]
        public void Mode10_RemovesPassword()
        {
            string pdf = MakePdf("a.pdf", 2, null, "pw", "pw");
            // As in mode 1, the password comes before the file.
            Assert.Equal(0, Run("10", "pw", pdf));
            PdfReader reader = Open(pdf);
            Assert.False(reader.IsEncrypted());
            Assert.Equal(2, reader.NumberOfPages);
        }

        [Fact]
        public void Mode11_CompressesKeepingPagesAndPassword()
        {
            string pdf = MakePdf("a.pdf", 3, null, "pw", "pw");
            // Mode 11 takes the file before the password and is expected to keep both the page
            // count and the encryption.
            Assert.Equal(0, Run("11", pdf, "pw"));
            PdfReader reader = Open(pdf, "pw");
            Assert.Equal(3, reader.NumberOfPages);
            Assert.True(reader.IsEncrypted());
        }

        [Fact]
        public void Mode12_SplitsFromList()
        {
            string pdf = MakePdf("a.pdf", 4, new[] { 0, 0, 180, 0 });
            string b = MakePdf("b.pdf", 2, null, "pw", "pw");
            // Each line is source, password, first and last page, and output. The second line
            // shows that quoted fields and a quoted empty password are accepted, and the
            // 180-degree page 3 must still carry its rotation as the first page of y.pdf.
            string list = WriteList("l12.txt", pdf + "\t\t1\t2\t" + P("x.pdf"), "\"" + pdf + "\"\t\"\"\t3\t4\t" + P("y.pdf"), b + "\tpw\t2\t2\t" + P("z.pdf"));
            Assert.Equal(0, Run("12", list));
            Assert.Equal(2, Open(P("x.pdf")).NumberOfPages);
            PdfReader y = Open(P("y.pdf"));
            Assert.Equal(2, y.NumberOfPages);
            Assert.Contains("-1 0 0 -1 595 842 cm", Encoding.ASCII.GetString(y.GetPageContent(1)));
            // パスワード付きの入力は単一の分割と同じく暗号化して書く.
            Assert.Throws<BadPasswordException>(() => Open(P("z.pdf")));
            Assert.True(Open(P("z.pdf"), "pw").IsEncrypted());
        }

        [Fact]
        public void CommonChecks_ModeArgumentsFilesAndPasswords()
        {
            string pdf = MakePdf("a.pdf", 2, null, "pw", "pw");
            // An unknown mode number and a non-numeric mode both give 10; too few arguments, as in
            // mode 8 or in mode 2 without an output, give 11.
            Assert.Equal(10, Run("99"));
            Assert.Equal(10, Run("x", "y"));
            Assert.Equal(11, Run("8", "font"));
            Assert.Equal(11, Run("2", pdf, "pw", "1", "2"));
            // A missing input file gives 20 in mode 1 but 22 in mode 5.
            Assert.Equal(20, Run("1", "pw", P("none.pdf")));
            Assert.Equal(22, Run("5", P("none.pdf"), "", "0", "t"));
            // An output directory that does not exist gives 21.
            Assert.Equal(21, Run("2", pdf, "pw", "1", "1", WinPath("nodir") + "\\out.pdf"));
            // The non-ASCII password gives 23, while a wrong ASCII password gives 24.
            Assert.Equal(23, Run("5", pdf, "パス", "0", "t"));
            Assert.Equal(24, Run("5", pdf, "bad", "0", "t"));
        }

        [Fact]
        public void SplitChecks_Range()
        {
            string pdf = MakePdf("a.pdf", 2);
            // A first page of 0 or a non-number gives 40; a first page above the last or a last
            // page beyond the 2 pages gives 41.
            Assert.Equal(40, Run("2", pdf, "", "0", "1", WinPath("o.pdf")));
            Assert.Equal(40, Run("2", pdf, "", "a", "1", WinPath("o.pdf")));
            Assert.Equal(41, Run("2", pdf, "", "2", "1", WinPath("o.pdf")));
            Assert.Equal(41, Run("2", pdf, "", "1", "3", WinPath("o.pdf")));
        }

        [Fact]
        public void BookmarkChecks_LevelsTitleAndPage()
        {
            string pdf = MakePdf("a.pdf", 2);
            // Each invalid argument has its own code: 60 and 61 for the first placement number (-1
            // and 0), 62 for a third number without a second level, 65 for a blank title, 66 for
            // page 0 and 67 for page 3 of a 2-page file.
            Assert.Equal(60, Run("4", pdf, "", "-1", "0", "0", "t", "1"));
            Assert.Equal(61, Run("4", pdf, "", "0", "0", "0", "t", "1"));
            Assert.Equal(62, Run("4", pdf, "", "1", "0", "1", "t", "1"));
            Assert.Equal(65, Run("4", pdf, "", "1", "0", "0", " ", "1"));
            Assert.Equal(66, Run("4", pdf, "", "1", "0", "0", "t", "0"));
            Assert.Equal(67, Run("4", pdf, "", "1", "0", "0", "t", "3"));
            // 既存のしおりより先の位置は処理失敗.
            Assert.Equal(30, Run("4", pdf, "", "2", "0", "0", "t", "1"));
            // A missing list file gives 100 in mode 6, unlike modes 7 and 12 below, which give 22.
            Assert.Equal(100, Run("6", pdf, "", P("none.txt")));
        }

        [Fact]
        public void PropertyChecks_ItemAndValues()
        {
            string pdf = MakePdf("a.pdf", 1);
            // Item "x" gives 80, unknown item 9 gives 81, an unparsable date for item 4 gives 84,
            // and value 2 for item 8 gives 85.
            Assert.Equal(80, Run("5", pdf, "", "x", "v"));
            Assert.Equal(81, Run("5", pdf, "", "9", "v"));
            Assert.Equal(84, Run("5", pdf, "", "4", "not a date"));
            Assert.Equal(85, Run("5", pdf, "", "8", "2"));
            Assert.Equal(22, Run("7", P("none.txt")));
            Assert.Equal(22, Run("12", P("none.txt")));
        }
    }
}
