/*
 * Converts each source mailbox in srcMboxFiles into the chosen output folder, with four
 * near-identical methods that differ in the first argument they pass to the readers (6, 7, 20 or
 * 8). Each source is sent to ReadFolderStructure_MBOX when its extension is .mbox, .mbx or .std,
 * and is otherwise opened as a PST through Aspose's PersonalStorage and walked by
 * ReadFolderStructure. stopRequested is read before each file, and m_bTerminate is read after each
 * PST file and again after the loop. When the run is not terminated, the method reports
 * completion, re-enables the controls and opens the report and output folder in Explorer. When it
 * is terminated, it deletes the output folder and calls itself again from the first file.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Aspose.Email.Storage.Pst;

namespace PSTConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs the per-file loop with reader argument 6. Its restart branch uses a non-recursive
		/// delete whose failure is ignored.
		/// </summary>
		private void RefreshEvents_MBOX()
		{
			try
			{
				for (int fileidx = 0; fileidx < srcMboxFiles.Count; fileidx++)
				{
					try
					{
						// The progress write has its own empty catch, so a failure to update the
						// text box does not skip the file.
						try
						{
							ShowTextBoxInfo("Select File:" + srcMboxFiles[fileidx]);
						}
						catch
						{
						}
						// The stop flag is read only between files, so a file already in progress
						// is finished first; stopping then leads to the shorter "Export task is
						// completed." message.
						if (this.stopRequested)
							break;
						string FolderNameSuffix = string.Empty;
						// For "C:\in\box.mbox" the last backslash is at index 5, so the suffix is
						// "box.mbox" and the output sub-folder becomes tbOutputFolder.Text +
						// "\box.mbox". A path with no backslash leaves the suffix empty, and the
						// folder becomes the output path followed by a single backslash.
						int istoplastposition = srcMboxFiles[fileidx].ToString().LastIndexOf('\\');
						if (istoplastposition != -1)
						{
							FolderNameSuffix =
								srcMboxFiles[fileidx].ToString().Substring(istoplastposition + 1);
						}
						string foldername = string.Empty;
						// When checked, every source writes into the same output folder. Otherwise
						// each source gets its own sub-folder, which CreateDirectory makes along
						// with any missing parents, and it is not an error if the folder already
						// exists.
						if (this.chkOneOutputFolder.Checked)
							foldername = tbOutputFolder.Text;
						else
						{
							foldername = tbOutputFolder.Text + "\\" + FolderNameSuffix;
							System.IO.Directory.CreateDirectory(foldername);
						}
						// Lowercasing makes the match case-insensitive, so "BOX.MBX" counts as
						// MBOX. Every other extension falls through to the PST branch.
						if (srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbox") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbx") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".std"))
						{
							// This branch has no m_bTerminate check, so after an MBOX-format file
							// the loop goes on to the next source, and the flag is only acted on
							// after the loop.
							ReadFolderStructure_MBOX(6, null, foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
						}
						else
						{
							PersonalStorage loPST = null;
							// FromFile throws on a file that cannot be opened as a PST. The
							// per-file catch reports it and the loop moves on to the next source.
							loPST = PersonalStorage.FromFile(srcMboxFiles[fileidx].ToString());
							try
							{
								ReadFolderStructure(6, loPST.RootFolder, loPST, null,
									foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
							}
							finally
							{
								// Disposed whether or not the read throws, so the file is not left open.
								loPST.Dispose();
							}
							// Breaking here stops further sources; the same flag, read after the
							// loop, selects the restart branch.
							if (this.m_bTerminate)
								break;
						}
					}
					catch (Exception ex)
					{
						// Any throw for this source is reported, including one from
						// CreateDirectory, FromFile or the reader, and the loop then continues
						// with the next index.
						ReportFileNotConverted(ShowTextBoxInfo, srcMboxFiles[fileidx], ex);
					}
				}
				// A cleared flag means the loop ran to its end or was stopped through
				// stopRequested; a set flag means it broke out after a PST read.
				if (!m_bTerminate)
				{
					string strMsgSuccess;
					if (stopRequested)
						strMsgSuccess = "Export task is completed.";
					else
						strMsgSuccess = "Export task has been completed successfully.";
					// With an output of "D:\out " the message ends in "File location:\nD:\out",
					// because Trim drops the trailing space.
					strMsgSuccess += ("\n\nFile location:\n" + this.tbOutputFolder.Text.Trim());
					try
					{
						ShowTextBoxInfo("Done:" + tbOutputFolder.Text.Trim());
						if (stopRequested)
							ShowTextBoxInfo(" - Export to MBOX");
						else
							ShowTextBoxInfo(" - Convert to MBOX");
					}
					catch
					{
					}

					string strshowfolderpath = this.tbOutputFolder.Text;

					// Controls are re-enabled before the modal box, and the box blocks until it is
					// dismissed, so the Explorer windows below open only after that.
					EnableControlsForConversion();
					MainWindow.TopMostMessageBox.Show(
						strMsgSuccess,
						appName);

					if (showFollowUpMessage)
					{
						strMsgSuccess = "Start the next conversion task ?";
						MainWindow.TopMostMessageBox.Show(
							strMsgSuccess,
							appName);
					}

					// The report is looked for under the installation's log folder, and it is
					// opened only if the file exists.
					string strexportconvertreport =
						strInstallationPath + @"\log\ExportConversion Report.pdf";
					if (System.IO.File.Exists(strexportconvertreport))
						System.Diagnostics.Process.Start("Explorer", "\"" + strexportconvertreport + "\"");
					if (System.IO.Directory.Exists(strshowfolderpath))
						System.Diagnostics.Process.Start("Explorer", "\"" + strshowfolderpath + "\"");
				}
				else
				{
					try
					{
						// The flag must be cleared first, or the rerun would break after its first
						// PST file and land in this branch again.
						m_bTerminate = false;
						bTerminatedByUserDuringCustomerVault = true;
						try
						{
							// Without the recursive flag the delete only succeeds on an empty
							// folder, and any failure is ignored, so the rerun writes over
							// whatever is left.
							System.IO.Directory.Delete(tbOutputFolder.Text);
						}
						catch
						{
						}
						// The rerun starts again at index 0. stopRequested is not cleared, so if
						// it is set the rerun leaves its loop before the first file and goes to
						// the completion branch.
						RefreshEvents_MBOX();
					}
					catch
					{
						EnableControlsForConversion();
					}
				}
			}
			catch (System.Exception errex)
			{
				// Catches whatever the per-file catch and the nested catches let through, such as
				// a throw from the message boxes or from Process.Start, and shows only its
				// message.
				System.Windows.Forms.MessageBox.Show(errex.Message);
			}
		}
		#region Refresh Events
		/// <summary>
		/// Same flow as RefreshEvents_MBOX, with reader argument 7 and the same non-recursive,
		/// failure-ignoring delete before it reruns itself.
		/// </summary>
		private void RefreshEvents_MBOX_Seprate()
		{
			try
			{
				for (int fileidx = 0; fileidx < srcMboxFiles.Count; fileidx++)
				{
					try
					{
						try
						{
							ShowTextBoxInfo("Select File:" + srcMboxFiles[fileidx]);
						}
						catch
						{
						}
						if (this.stopRequested)
							break;
						string FolderNameSuffix = string.Empty;
						int istoplastposition = srcMboxFiles[fileidx].ToString().LastIndexOf('\\');
						if (istoplastposition != -1)
						{
							FolderNameSuffix =
								srcMboxFiles[fileidx].ToString().Substring(istoplastposition + 1);
						}
						string foldername = string.Empty;
						if (this.chkOneOutputFolder.Checked)
							foldername = tbOutputFolder.Text;
						else
						{
							foldername = tbOutputFolder.Text + "\\" + FolderNameSuffix;
							System.IO.Directory.CreateDirectory(foldername);
						}
						// PST files go through FromFile just as in the first method, so an
						// unreadable source is caught per file.
						if (srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbox") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbx") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".std"))
						{
							ReadFolderStructure_MBOX(7, null, foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
						}
						else
						{
							PersonalStorage loPST = null;
							loPST = PersonalStorage.FromFile(srcMboxFiles[fileidx].ToString());
							try
							{
								ReadFolderStructure(7, loPST.RootFolder, loPST, null,
									foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
							}
							finally
							{
								// Disposed whether or not the read throws, so the file is not left open.
								loPST.Dispose();
							}
							// As in the first method, only PST sources are followed by this check.
							if (this.m_bTerminate)
								break;

						}
					}
					catch (Exception ex)
					{
						ReportFileNotConverted(ShowTextBoxInfo, srcMboxFiles[fileidx], ex);
					}
				}
				if (!m_bTerminate)
				{
					string strMsgSuccess;
					if (stopRequested)
						strMsgSuccess = "Export task is completed.";
					else
						strMsgSuccess =
							"Export task has been completed successfully.";
					strMsgSuccess += ("\n\nFile location:\n" + this.tbOutputFolder.Text.Trim());
					try
					{

						ShowTextBoxInfo("Done:" + tbOutputFolder.Text.Trim());
						if (stopRequested)
							ShowTextBoxInfo(" - Export to MBOX");
						else
							ShowTextBoxInfo(" - Convert to MBOX");
					}
					catch
					{
					}

					string strshowfolderpath = this.tbOutputFolder.Text;

					EnableControlsForConversion();
					MainWindow.TopMostMessageBox.Show(
						strMsgSuccess,
						appName);

					if (showFollowUpMessage)
					{
						strMsgSuccess = "Start the next conversion task ?";
						MainWindow.TopMostMessageBox.Show(
							strMsgSuccess,
							appName);
					}

					string strexportconvertreport =
						strInstallationPath + @"\log\ExportConversion Report.pdf";
					if (System.IO.File.Exists(strexportconvertreport))
						System.Diagnostics.Process.Start("Explorer", "\"" + strexportconvertreport + "\"");
					if (System.IO.Directory.Exists(strshowfolderpath))
						System.Diagnostics.Process.Start("Explorer", "\"" + strshowfolderpath + "\"");
				}
				else
				{
					try
					{
						m_bTerminate = false;
						bTerminatedByUserDuringCustomerVault = true;
						try
						{
							// Fails on a non-empty folder, and the empty catch lets the rerun go
							// ahead anyway.
							System.IO.Directory.Delete(tbOutputFolder.Text);
						}
						catch
						{
						}
						// Reruns this same method, so the rerun keeps reader argument 7.
						RefreshEvents_MBOX_Seprate();
					}
					catch
					{
						EnableControlsForConversion();
					}
				}
			}
			catch (System.Exception errex)
			{
				System.Windows.Forms.MessageBox.Show(errex.Message);
			}

		}
		/// <summary>
		/// Same steps as RefreshEvents_MBOX, with a different first argument to the readers. The
		/// restart branch deletes the output recursively, and a failure there ends the run with its
		/// message.
		/// </summary>
		private void RefreshEvents_MBOX_TextPPT()
		{
			try
			{
				// The loop reads the same shared fields as the other methods; only the reader
				// argument 20 and the restart branch differ.
				for (int fileidx = 0; fileidx < srcMboxFiles.Count; fileidx++)
				{
					try
					{
						try
						{
							ShowTextBoxInfo("Select File:" + srcMboxFiles[fileidx]);
						}
						catch
						{
						}
						if (this.stopRequested)
							break;
						string FolderNameSuffix = string.Empty;
						int istoplastposition = srcMboxFiles[fileidx].ToString().LastIndexOf('\\');
						if (istoplastposition != -1)
						{
							FolderNameSuffix =
								srcMboxFiles[fileidx].ToString().Substring(istoplastposition + 1);
						}
						string foldername = string.Empty;
						if (this.chkOneOutputFolder.Checked)
							foldername = tbOutputFolder.Text;
						else
						{
							foldername = tbOutputFolder.Text + "\\" + FolderNameSuffix;
							System.IO.Directory.CreateDirectory(foldername);
						}
						if (srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbox") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbx") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".std"))
						{
							// Argument 20 is passed to the MBOX reader as well as the PST reader.
							ReadFolderStructure_MBOX(20, null, foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
						}
						else
						{
							PersonalStorage loPST = null;
							loPST = PersonalStorage.FromFile(srcMboxFiles[fileidx].ToString());
							try
							{
								ReadFolderStructure(20, loPST.RootFolder, loPST, null,
									foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
							}
							finally
							{
								// Disposed whether or not the read throws, so the file is not left open.
								loPST.Dispose();
							}
							if (this.m_bTerminate)
								break;
						}
					}
					catch (Exception ex)
					{
						ReportFileNotConverted(ShowTextBoxInfo, srcMboxFiles[fileidx], ex);
					}
				}
				if (!m_bTerminate)
				{
					string strMsgSuccess;
					if (stopRequested)
						strMsgSuccess = "Export task is completed.";
					else
						strMsgSuccess =
							"Export task has been completed successfully.";
					strMsgSuccess += ("\n\nFile location:\n" + this.tbOutputFolder.Text.Trim());
					try
					{

						ShowTextBoxInfo("Done:" + tbOutputFolder.Text.Trim());
						if (stopRequested)
							ShowTextBoxInfo(" - Export to MBOX");
						else
							ShowTextBoxInfo(" - Convert to MBOX");
					}
					catch
					{
					}

					string strshowfolderpath = this.tbOutputFolder.Text;

					EnableControlsForConversion();
					MainWindow.TopMostMessageBox.Show(
						strMsgSuccess,
						appName);

					if (showFollowUpMessage)
					{
						strMsgSuccess = "Start the next conversion task ?";
						MainWindow.TopMostMessageBox.Show(
							strMsgSuccess,
							appName);
					}

					string strexportconvertreport =
						strInstallationPath + @"\log\ExportConversion Report.pdf";
					if (System.IO.File.Exists(strexportconvertreport))
						System.Diagnostics.Process.Start("Explorer", "\"" + strexportconvertreport + "\"");
					if (System.IO.Directory.Exists(strshowfolderpath))
						System.Diagnostics.Process.Start("Explorer", "\"" + strshowfolderpath + "\"");
				}
				else
				{
					try
					{
						m_bTerminate = false;
						bTerminatedByUserDuringCustomerVault = true;
						// This recursive delete removes the whole output tree, sub-folders
						// included. If it throws, the rerun on the next line is skipped, and the
						// catch puts the window back and shows why.
						System.IO.Directory.Delete(tbOutputFolder.Text, true);
						// The rerun keeps argument 20, and starts at the first source with the
						// output tree removed.
						RefreshEvents_MBOX_TextPPT();
					}
					catch (System.Exception errex)
					{
						EnableControlsForConversion();
						System.Windows.Forms.MessageBox.Show(errex.Message);
					}
				}
			}
			catch (System.Exception errex)
			{
				System.Windows.Forms.MessageBox.Show(errex.Message);
			}

		}

		/// <summary>
		/// Same flow again, with reader argument 8 and the recursive delete used by
		/// RefreshEvents_MBOX_TextPPT.
		/// </summary>
		private void RefreshEvents_Notes_Dbase()
		{
			try
			{
				for (int fileidx = 0; fileidx < srcMboxFiles.Count; fileidx++)
				{
					try
					{
						try
						{
							ShowTextBoxInfo("Select File:" + srcMboxFiles[fileidx]);
						}
						catch
						{
						}
						if (this.stopRequested)
							break;
						string FolderNameSuffix = string.Empty;
						int istoplastposition = srcMboxFiles[fileidx].ToString().LastIndexOf('\\');
						if (istoplastposition != -1)
						{
							FolderNameSuffix =
								srcMboxFiles[fileidx].ToString().Substring(istoplastposition + 1);
						}
						string foldername = string.Empty;
						if (this.chkOneOutputFolder.Checked)
							foldername = tbOutputFolder.Text;
						else
						{
							foldername = tbOutputFolder.Text + "\\" + FolderNameSuffix;
							System.IO.Directory.CreateDirectory(foldername);
						}
						if (srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbox") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".mbx") ||
							srcMboxFiles[fileidx].ToString().ToLower().EndsWith(".std"))
						{
							// Argument 8 goes to both readers here.
							ReadFolderStructure_MBOX(8, null, foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
						}
						else
						{
							PersonalStorage loPST = null;
							loPST = PersonalStorage.FromFile(srcMboxFiles[fileidx].ToString());
							try
							{
								ReadFolderStructure(8, loPST.RootFolder, loPST, null,
									foldername, srcMboxFiles[fileidx].ToString(), "", null, null, null, null);
							}
							finally
							{
								// Disposed whether or not the read throws, so the file is not left open.
								loPST.Dispose();
							}
							if (this.m_bTerminate)
								break;
						}
					}
					catch (Exception ex)
					{
						ReportFileNotConverted(ShowTextBoxInfo, srcMboxFiles[fileidx], ex);
					}
				}
				if (!m_bTerminate)
				{
					string strMsgSuccess;
					if (stopRequested)
						strMsgSuccess = "Export task is completed.";
					else
						strMsgSuccess =
							"Export task has been completed successfully.";
					strMsgSuccess += ("\n\nFile location:\n" + this.tbOutputFolder.Text.Trim());
					try
					{

						ShowTextBoxInfo("Done:" + tbOutputFolder.Text.Trim());

						if (stopRequested)
							ShowTextBoxInfo(" - Export to MBOX");
						else
							ShowTextBoxInfo(" - Convert to MBOX");
					}
					catch
					{
					}

					string strshowfolderpath = this.tbOutputFolder.Text;

					EnableControlsForConversion();
					MainWindow.TopMostMessageBox.Show(
						strMsgSuccess,
						appName);

					if (showFollowUpMessage)
					{
						strMsgSuccess = "Start the next conversion task ?";
						MainWindow.TopMostMessageBox.Show(
							strMsgSuccess,
							appName);
					}

					string strexportconvertreport =
						strInstallationPath + @"\log\ExportConversion Report.pdf";
					if (System.IO.File.Exists(strexportconvertreport))
						System.Diagnostics.Process.Start("Explorer", "\"" + strexportconvertreport + "\"");
					if (System.IO.Directory.Exists(strshowfolderpath))
						System.Diagnostics.Process.Start("Explorer", "\"" + strshowfolderpath + "\"");
				}
				else
				{
					try
					{
						// Cleared before the rerun for the same reason as in the first method.
						m_bTerminate = false;
						bTerminatedByUserDuringCustomerVault = true;
						// Removes the whole output tree before the rerun. A throw here skips the
						// rerun, and the catch puts the window back and shows why.
						System.IO.Directory.Delete(tbOutputFolder.Text, true);
						// A throw from the delete skips this rerun, so the run ends with the
						// controls enabled and the error shown.
						RefreshEvents_Notes_Dbase();
					}
					catch (System.Exception errex)
					{
						EnableControlsForConversion();
						System.Windows.Forms.MessageBox.Show(errex.Message);
					}
				}
			}
			catch (System.Exception errex)
			{
				// Outer catch, as in the other three methods: only the exception message is shown.
				System.Windows.Forms.MessageBox.Show(errex.Message);
			}

		}
		#endregion
	}

}
