namespace PSTConverterWizard
{
    using System;
    using Aspose.Email.Clients.Exchange;
    using Aspose.Email.Storage.Mbox;
    using Aspose.Email.Storage.Pst;

    public partial class MainWindow
    {
        private void AddtoConvProcessWindow(int runNumber)
        {
            throw new NotImplementedException();
        }

        private void ReadFolderStructure(int code, FolderInfo folderInfo, PersonalStorage pst, FolderInfo destFolder, string outputPath, string sourceFile, string strCurrentFolder, ExchangeFolderInfo exchangeFolder, string strTreePath, MboxrdStorageWriter mboxWriter, object reserved)
        {
            throw new NotImplementedException();
        }

        private void ReadFolderStructure_MBOX(int code, FolderInfo destFolder, string outputPath, string sourceFile, string strFileName, ExchangeFolderInfo exchangeFolder, string strTreePath, MboxrdStorageWriter mboxWriter, object reserved)
        {
            throw new NotImplementedException();
        }

        private void cc922bd3caca49fa19d6edebdfeded9e3()
        {
            throw new NotImplementedException();
        }

        private void ImportPSTFileToOutlook()
        {
            throw new NotImplementedException();
        }

        private void ImportFolderToIMap()
        {
            throw new NotImplementedException();
        }
    }
}
