/*
 * Saves and loads one image as a binary blob under the code key "CSIGNIMAGE" through the injected
 * DbCmdHelper, and caches the last loaded copy both as raw bytes and as a decoded BitmapImage.
 * mf_Image_Update writes new bytes, mf_Image_Select refreshes both cached fields, and
 * mf_Image_ArrayCopy hands out a copy of the cached bytes, so it returns null until a select has
 * found data.
 */
using System;
using System.IO;

using System.Windows;
using System.Windows.Media.Imaging;

namespace ChurchManager.Library
{
    // 30. 통장정보 이미지 파일 처리 - [목회자 등록 시 이미지 파일 처리]
    internal class App_SignImage
    {
        private DbCmdHelper dbCmdHelper;

        // 30.1. Image File - 메모리 이미지, 전역변수
        internal BitmapImage signImage;
        internal byte[] signImageArray;

        // 30.99. 생성 / 소멸자
        public App_SignImage(DbCmdHelper arg_DbCmdHelper)
        {
            // Every method goes through the helper, so a missing helper is rejected here rather
            // than failing on first use.
            if (arg_DbCmdHelper == null)
                throw new Exception("[-DATA 100]데이터 처리 클래스가 없음");
            else
                dbCmdHelper = arg_DbCmdHelper;

            signImage = null;
            signImageArray = null;
        }

        // 30.2. Image File - Update / Select / Copy
        public bool mf_Image_Update(byte[] arg_Array)
        {
            // A row for the key is inserted first when the helper reports it missing; success is
            // then judged only by the binary write's affected count being above zero.
            bool result = dbCmdHelper.mCodeDefine_SelectToContains("CSIGNIMAGE");
            if (result == false)
            {
                dbCmdHelper.mCodeDefine_Insert(
                                    "CSIGNIMAGE", "0", null, "", null, null, true, null);
            }

            int count = dbCmdHelper.mCodeDefine_UpdateToBinary("CSIGNIMAGE", arg_Array);

            bool returnValue = false;
            if (count > 0)
                returnValue = true;

            return returnValue;
        }

        public void mf_Image_Select()
        {
            byte[] byteBLOB = null;
            byteBLOB = dbCmdHelper.mCodeDefine_SelectToBinary("CSIGNIMAGE");

            // Both cached fields are cleared before the null check, so a missing blob leaves them
            // null rather than keeping a stale image.
            signImage = null;
            signImageArray = null;

            if (byteBLOB == null)
                return;

            // A separate copy keeps signImageArray independent of the buffer the MemoryStream
            // below reads.
            signImageArray = new byte[byteBLOB.LongLength];
            Array.Copy(byteBLOB, signImageArray, byteBLOB.LongLength);

            //  Stream // Image
            signImage = new BitmapImage();
            // StreamSource must be set between BeginInit and EndInit for the bitmap to be built
            // from the blob bytes.
            signImage.BeginInit();
            signImage.StreamSource = new MemoryStream(byteBLOB);
            signImage.EndInit();
        }

        public void mf_Image_ArrayCopy(out byte[] argArray)
        {
            // Set to null first so callers get null when nothing has been loaded.
            argArray = null;
            if (signImageArray == null)
                return;

            argArray = new byte[signImageArray.LongLength];
            Array.Copy(signImageArray, argArray, signImageArray.LongLength);
        }
    }
}
