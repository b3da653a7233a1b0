/*
 * Checks how the image-upload methods put base64 pictures back together from pieces and save them.
 * Each test draws a 40x30 teal picture, encodes it and sends it whole or split, each call naming
 * the image, a unique key and a part string such as 2_3. Until the last part the pieces are held
 * as rows readable by GetTampImgData under that key; the last part is expected to write the file
 * to folder/id/name, set the image column of the occasion, user or event and delete the rows. Bad
 * part strings or names with a folder in them are expected to give Success 0 and drop the held
 * pieces.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using Xunit;

namespace Event.Tests
{
    public class ImageTests
    {
        /// <summary>
        /// One known colour lets a saved file be checked by sampling a few pixels rather than
        /// comparing bytes.
        /// </summary>
        static readonly Color Teal = Color.FromArgb(30, 150, 140);

        /// <summary>A flat-colour 40x30 picture as base64 (PNG, or JPEG when asked).</summary>
        static string Picture(ImageFormat vFormat)
        {
            // The three disposables are nested with using so the bitmap, drawing surface and
            // stream are all released even if Save throws.
            using (Bitmap oBmp = new Bitmap(40, 30))
            using (Graphics oGfx = Graphics.FromImage(oBmp))
            using (MemoryStream oStream = new MemoryStream())
            {
                oGfx.Clear(Teal);
                // The picture is encoded in the requested format before encoding to base64, so the
                // tested code receives real PNG or JPEG bytes.
                oBmp.Save(oStream, vFormat);
                return Convert.ToBase64String(oStream.ToArray());
            }
        }

        /// <summary>
        /// Cuts a base64 string into vCount pieces whose concatenation is the original string; the
        /// pieces needn't be valid base64 on their own.
        /// </summary>
        static string[] Pieces(string vBase64, int vCount)
        {
            string[] sPieces = new string[vCount];
            // Integer division: for a 1000-character string and 3 pieces the size is 333, so the
            // pieces are 333, 333 and 334 long, the last one taking the remainder.
            int iSize = vBase64.Length / vCount;
            for (int i = 0; i < vCount; i++)
            {
                sPieces[i] = i < vCount - 1 ? vBase64.Substring(i * iSize, iSize) : vBase64.Substring(i * iSize);
            }
            return sPieces;
        }

        /// <summary>The file holds the 40x30 teal picture (JPEG is lossy: compared approximately).</summary>
        static void AssertTealPicture(string vFile)
        {
            // The file path is put into the failure message so a missing file names itself.
            Assert.True(File.Exists(vFile), vFile + " missing");
            using (Bitmap oBmp = new Bitmap(vFile))
            {
                // Checking the size shows the whole picture was rebuilt, not a prefix of it.
                Assert.Equal(new Size(40, 30), oBmp.Size);
                // Two corners and the centre are sampled, so a picture cut short or shifted would
                // show the wrong colour somewhere.
                foreach (Point oAt in new[] { new Point(0, 0), new Point(20, 15), new Point(39, 29) })
                {
                    Color oPixel = oBmp.GetPixel(oAt.X, oAt.Y);
                    // Each channel may drift up to 12 either way; JPEG compression doesn't keep a
                    // flat colour exact.
                    Assert.InRange(oPixel.R, Teal.R - 12, Teal.R + 12);
                    Assert.InRange(oPixel.G, Teal.G - 12, Teal.G + 12);
                    Assert.InRange(oPixel.B, Teal.B - 12, Teal.B + 12);
                }
            }
        }

        /// <summary>
        /// Reads the Success field of a JSON reply as a string, "1" or "0" in these tests.
        /// </summary>
        static string Success(string vReply)
        {
            return (string)JsonConvert.Import<JsonObject>(vReply)["Success"];
        }

        /// <summary>
        /// Counts the pieces still held under a key; 0 means they were assembled or dropped.
        /// </summary>
        static int StoredChunks(string vIdString)
        {
            return new EventMgnt().GetTampImgData(vIdString).Rows.Count;
        }

        static string NewFolder()
        {
            // Spaces from the unique name are replaced so the folder name has none; each test
            // writes to its own new folder under the temp path.
            return Path.Combine(Path.GetTempPath(), TestDb.Unique("g4img").Replace(" ", "_"));
        }

        /// <summary>
        /// One occasion image sent whole and another sent in three pieces.
        /// </summary>
        [Fact]
        public void OccasionImageInOneAndInThreePieces()
        {
            Wedding oWedding = new Wedding();
            // A fixed date in 2031 keeps the occasion in the future.
            int iOccId = oWedding.AddOccasion("Haldi", new DateTime(2031, 2, 3), 0, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            string sFolder = NewFolder(), sPicture = Picture(ImageFormat.Jpeg);

            string sOneKey = TestDb.Unique("one");
            // Part 1_1 is both first and last, so the file is written at once into a subfolder
            // named after the occasion id.
            Assert.Equal("1", Success(oJson.StoreEventImage(iOccId, "one.jpg", sOneKey, "1_1", sPicture, sFolder)));
            AssertTealPicture(Path.Combine(sFolder, iOccId.ToString(), "one.jpg"));

            string sKey = TestDb.Unique("three");
            string[] sPieces = Pieces(sPicture, 3);
            Assert.Equal("1", Success(oJson.StoreEventImage(iOccId, "three.jpg", sKey, "1_3", sPieces[0], sFolder)));
            Assert.Equal("1", Success(oJson.StoreEventImage(iOccId, "three.jpg", sKey, "2_3", sPieces[1], sFolder)));
            // After two of three pieces both are held and nothing is written yet.
            Assert.Equal(2, StoredChunks(sKey));
            Assert.Equal("1", Success(oJson.StoreEventImage(iOccId, "three.jpg", sKey, "3_3", sPieces[2], sFolder)));

            AssertTealPicture(Path.Combine(sFolder, iOccId.ToString(), "three.jpg"));
            // After the last piece the occasion row records the file name and the held pieces are
            // gone.
            Assert.Equal("three.jpg", TestDb.Scalar("SELECT Event_Image FROM occasions WHERE Id = @p0", iOccId));
            Assert.Equal(0, StoredChunks(sKey));
        }

        /// <summary>
        /// A damaged held piece replaced through UpdateTampImgData still lets the picture be
        /// assembled correctly.
        /// </summary>
        [Fact]
        public void ResentChunkReplacesTheStoredOne()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Mehndi", new DateTime(2031, 2, 4), 0, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            string sFolder = NewFolder(), sKey = TestDb.Unique("resend");
            string[] sPieces = Pieces(Picture(ImageFormat.Jpeg), 3);

            oJson.StoreEventImage(iOccId, "fixed.jpg", sKey, "1_3", sPieces[0], sFolder);
            // The second piece is sent as a short string that is not part of the picture.
            oJson.StoreEventImage(iOccId, "fixed.jpg", sKey, "2_3", "QUJD", sFolder);
            // After the update the held pieces are expected to read piece 0 then piece 1, so the
            // replacement hit the damaged piece only.
            Assert.True(new EventMgnt().UpdateTampImgData(sKey, sPieces[1]));
            System.Data.DataTable dtChunks = new EventMgnt().GetTampImgData(sKey);
            Assert.Equal(new[] { sPieces[0], sPieces[1] }, new[] { (string)dtChunks.Rows[0]["ImgData"], (string)dtChunks.Rows[1]["ImgData"] });

            // The third piece completes the set; the rebuilt picture proves the damaged text no
            // longer takes part.
            Assert.Equal("1", Success(oJson.StoreEventImage(iOccId, "fixed.jpg", sKey, "3_3", sPieces[2], sFolder)));
            AssertTealPicture(Path.Combine(sFolder, iOccId.ToString(), "fixed.jpg"));
        }

        /// <summary>
        /// StoreImage with no occasion id writes straight into the folder that GetFilePath returns
        /// for Eventimage.
        /// </summary>
        [Fact]
        public void StoreImageWritesIntoTheEventimageFolder()
        {
            string sFolder = new Common.clsComman().GetFilePath("Eventimage");
            // The folder is created first, as the test can't know whether it exists on the test
            // machine.
            Directory.CreateDirectory(sFolder);
            // A unique name with spaces replaced keeps runs from overwriting each other's files.
            string sName = TestDb.Unique("plain").Replace(" ", "_") + ".png";

            Assert.True(new EventMgntXMLJson().StoreImage(sName, Picture(ImageFormat.Png)));

            // No id subfolder is used here, unlike StoreEventImage.
            AssertTealPicture(Path.Combine(sFolder, sName));
        }

        /// <summary>
        /// Malformed part strings and names that leave the occasion folder are refused, held pieces
        /// are dropped and nothing is written.
        /// </summary>
        [Fact]
        public void BadPartOrFolderInNameIsRefusedAndDropsTheChunks()
        {
            Wedding oWedding = new Wedding();
            int iOccId = oWedding.AddOccasion("Sangeet", new DateTime(2031, 2, 5), 0, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            string sFolder = NewFolder(), sPicture = Picture(ImageFormat.Jpeg);
            string[] sPieces = Pieces(sPicture, 2);

            // "3" has no underscore and "a_5" has a non-numeric index; each is sent after a valid
            // first piece.
            foreach (string sPart in new[] { "3", "a_5" })
            {
                string sKey = TestDb.Unique("bad");
                oJson.StoreEventImage(iOccId, "x.jpg", sKey, "1_2", sPieces[0], sFolder);
                Assert.Equal(1, StoredChunks(sKey));
                // The refusal also deletes the valid first piece held under that key, as the next
                // check expects no rows.
                Assert.Equal("0", Success(oJson.StoreEventImage(iOccId, "x.jpg", sKey, sPart, sPieces[1], sFolder)));
                Assert.Equal(0, StoredChunks(sKey));
            }

            string sFolderKey = TestDb.Unique("dir");
            oJson.StoreEventImage(iOccId, "x.jpg", sFolderKey, "1_2", sPieces[0], sFolder);
            // "../x.jpg" would land at folder/occasion/../x.jpg, which is folder/x.jpg; the reply
            // must name the reason.
            string sReply = oJson.StoreEventImage(iOccId, "../x.jpg", sFolderKey, "2_2", sPieces[1], sFolder);
            Assert.Equal("0", Success(sReply));
            Assert.Contains("Invalid image name", sReply);
            Assert.Equal(0, StoredChunks(sFolderKey));
            // A name with a subfolder is refused even when sent whole.
            Assert.Equal("0", Success(oJson.StoreEventImage(iOccId, "sub/x.jpg", TestDb.Unique("dir"), "1_1", sPicture, sFolder)));
            // The file must not exist where "../x.jpg" would have resolved.
            Assert.False(File.Exists(Path.Combine(sFolder, "x.jpg")));
            // The occasion's Event_Image is expected to remain the empty string after every
            // refused call.
            Assert.Equal("", TestDb.Scalar("SELECT Event_Image FROM occasions WHERE Id = @p0", iOccId));
        }

        /// <summary>
        /// Guest photos and wedding covers use the same piece scheme as occasion images, with user
        /// or event ids as the subfolder.
        /// </summary>
        [Fact]
        public void GuestPhotoAndWeddingCoverInOneAndInSeveralPieces()
        {
            Wedding oWedding = new Wedding();
            int iGuestId = oWedding.AddUser("Nina", 4, 4, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            string sFolder = NewFolder(), sPicture = Picture(ImageFormat.Jpeg);
            string[] sPieces = Pieces(sPicture, 2);

            // A guest photo sent whole is written under the guest's id.
            Assert.Equal("1", Success(oJson.StoreGuestImage(iGuestId, "face.jpg", TestDb.Unique("g"), "1_1", sPicture, sFolder)));
            AssertTealPicture(Path.Combine(sFolder, iGuestId.ToString(), "face.jpg"));
            string sGuestKey = TestDb.Unique("g");
            Assert.Equal("1", Success(oJson.StoreGuestImage(iGuestId, "face2.jpg", sGuestKey, "1_2", sPieces[0], sFolder)));
            Assert.Equal("1", Success(oJson.StoreGuestImage(iGuestId, "face2.jpg", sGuestKey, "2_2", sPieces[1], sFolder)));
            AssertTealPicture(Path.Combine(sFolder, iGuestId.ToString(), "face2.jpg"));
            // Assembling the guest photo records its name in the user's UserImage column.
            Assert.Equal("face2.jpg", TestDb.Scalar("SELECT UserImage FROM users WHERE Id = @p0", iGuestId));
            Assert.Equal(0, StoredChunks(sGuestKey));

            int iEventId = oWedding.EventId;
            // A wedding cover sent whole goes under the event id.
            Assert.Equal("1", Success(oJson.StoreWeddingImage(iEventId, "cover.jpg", TestDb.Unique("w"), "1_1", sPicture, sFolder)));
            AssertTealPicture(Path.Combine(sFolder, iEventId.ToString(), "cover.jpg"));
            string sWeddingKey = TestDb.Unique("w");
            Assert.Equal("1", Success(oJson.StoreWeddingImage(iEventId, "cover2.jpg", sWeddingKey, "1_2", sPieces[0], sFolder)));
            Assert.Equal("1", Success(oJson.StoreWeddingImage(iEventId, "cover2.jpg", sWeddingKey, "2_2", sPieces[1], sFolder)));
            AssertTealPicture(Path.Combine(sFolder, iEventId.ToString(), "cover2.jpg"));
            // The assembled cover's name is stored in the event's Wedding_Image column and its
            // pieces are deleted.
            Assert.Equal("cover2.jpg", TestDb.Scalar("SELECT Wedding_Image FROM events WHERE Id = @p0", iEventId));
            Assert.Equal(0, StoredChunks(sWeddingKey));
        }

        /// <summary>
        /// The guest and wedding upload methods refuse malformed parts and names that leave their
        /// folder, as StoreEventImage does.
        /// </summary>
        [Fact]
        public void GuestAndWeddingRefuseBadPartAndNamesOutsideTheirFolder()
        {
            Wedding oWedding = new Wedding();
            int iGuestId = oWedding.AddUser("Dev", 4, 4, 0);
            EventMgntXMLJson oJson = new EventMgntXMLJson();
            string sFolder = NewFolder();
            string[] sPieces = Pieces(Picture(ImageFormat.Jpeg), 2);

            string sKey = TestDb.Unique("g");
            oJson.StoreGuestImage(iGuestId, "p.jpg", sKey, "1_2", sPieces[0], sFolder);
            // A hyphen instead of an underscore makes "2-2" unreadable, and the held first piece
            // is dropped.
            Assert.Equal("0", Success(oJson.StoreGuestImage(iGuestId, "p.jpg", sKey, "2-2", sPieces[1], sFolder)));
            Assert.Equal(0, StoredChunks(sKey));

            sKey = TestDb.Unique("g");
            oJson.StoreGuestImage(iGuestId, "p.jpg", sKey, "1_2", sPieces[0], sFolder);
            // "../p.jpg" would resolve to folder/p.jpg, outside the guest's subfolder.
            string sReply = oJson.StoreGuestImage(iGuestId, "../p.jpg", sKey, "2_2", sPieces[1], sFolder);
            Assert.Equal("0", Success(sReply));
            Assert.Contains("Invalid image name", sReply);
            Assert.Equal(0, StoredChunks(sKey));

            sKey = TestDb.Unique("w");
            oJson.StoreWeddingImage(oWedding.EventId, "c.jpg", sKey, "1_2", sPieces[0], sFolder);
            // The same check applies to wedding covers, with the same message and dropped pieces.
            sReply = oJson.StoreWeddingImage(oWedding.EventId, "../c.jpg", sKey, "2_2", sPieces[1], sFolder);
            Assert.Contains("Invalid image name", sReply);
            Assert.Equal(0, StoredChunks(sKey));
            // "x_1" has a non-numeric index and is refused even as a single piece.
            Assert.Equal("0", Success(oJson.StoreWeddingImage(oWedding.EventId, "c.jpg", TestDb.Unique("w"), "x_1", sPieces[0], sFolder)));

            // Neither refused name may have created a file one level above the id subfolders.
            Assert.False(File.Exists(Path.Combine(sFolder, "p.jpg")) || File.Exists(Path.Combine(sFolder, "c.jpg")));
            // The user's UserImage and the event's Wedding_Image stay as the empty string because
            // no upload in this test completed.
            Assert.Equal("", TestDb.Scalar("SELECT UserImage FROM users WHERE Id = @p0", iGuestId));
            Assert.Equal("", TestDb.Scalar("SELECT Wedding_Image FROM events WHERE Id = @p0", oWedding.EventId));
        }
    }
}
