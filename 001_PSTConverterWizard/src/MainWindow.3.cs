namespace PSTConverterWizard
{
	using System;
	using System.Resources;
	using System.Windows.Forms;
	using System.IO;
	using System.Runtime;
	using System.Net.Mail;
	using System.Security.Cryptography.X509Certificates;
	using Aspose.Email;
	using Aspose.Email.Storage.Pst;
	using Aspose.Email.Clients.Exchange;
	using Aspose.Email.Clients.Exchange.WebService;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using System.Threading;

	public partial class MainWindow : Form
	{
		/// <summary>
		/// Imports every file in srcMboxFiles in list order. For each file it resolves a
		/// destination folder, optionally impersonating the mailbox user matched from the file's
		/// path, then imports it as MBOX or PST. An error while handling a file shows its message,
		/// calls cccba8514103834ecfc5821ae2845c410 and ends the whole run, so later files are not
		/// processed.
		/// </summary>
		void MigrateFilesToServer()
		{
			try
			{
				int intLen = strSourceDirectory.Length;
				bool booldestroot = true;
				string strNewMainFolder = "";
				string strUser = "";
				int intSpan;
				string strtext;
				for (int i1 = 0; i1 < srcMboxFiles.Count; i1++)
				{
					try
					{
						try
						{
							strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30901) + srcMboxFiles[i1];
							c6666df265f8aecbf598f401666a7ae53(strtext);
						}
						catch
						{
						}
						if (ce10489e5b3f9028d2886f18182e3d2cb)
						{
							break;
						}
						PersonalStorage pst = null;
						string strFileName = "";
						int intPos = srcMboxFiles[i1].ToString().LastIndexOf('\\');
						if (intPos != -1)
						{
							strFileName = srcMboxFiles[i1].ToString().Substring(intPos + 1);
							c3127714b2d54775976db197c2dfe642d = strFileName;
							// Trims the extension. If the marker is found, everything from its
							// last occurrence is cut. Example: an 11-character name with the
							// marker at index 7 gives intSpan 4, which keeps the first 7
							// characters. If the marker is not found, the last 4 characters are
							// cut anyway, and a name shorter than 4 makes Substring throw, which
							// ends the run.
							intSpan = strFileName.LastIndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30750));
							if (intSpan == -1)
								intSpan = 4;
							else
								intSpan = strFileName.Length - intSpan;
							strFileName = strFileName.Substring(0, strFileName.Length - intSpan);
						}
						string strNewFolder = ca56451a33cef7e67a4cd8d721b11baf7.Text.ToString() + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(27728) + strFileName;
						c354127f6cbfe99c6289bfc6b2bd6768b = strNewFolder;
						if (!ce07b53e56fe21513dfd8dcfb831e8157.Checked)
						{
							IEWSClient objOffice = Client;
							string strFolderPath = "";
							// Without per-user mapping, every file goes to the connected account.
							// When c806d5967fc8dee505d364d897b5326d5 is not checked, a new folder
							// is created unconditionally for each file.
							if (c0e47dde7b734bbdf709295125bf26913.Checked || c226713bf3510b4d8c39991fb8df0262d == 30)
							{
								strFolderPath = c942ba594a830c8d52268398f9a8c4979.RootUri;
							}
							else
							{
								strFolderPath = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33926);
							}
							if (c806d5967fc8dee505d364d897b5326d5.Checked)
							{
								c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.GetFolderInfo(strFolderPath);
							}
							else
							{
								c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.CreateFolder(strFolderPath, strNewFolder);
							}
						}
						else
						{
							if (ce07b53e56fe21513dfd8dcfb831e8157.Checked)
							{
								try
								{
									string strUserName = string.Empty;
									string strFolderStructure = srcMboxFiles[i1].ToString();
									if (strFolderStructure.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33967)) != -1)
									{
										int intPos1 = strFolderStructure.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33967), 0, StringComparison.OrdinalIgnoreCase);
										if (intPos1 != -1)
										{
											// Skips a fixed 5 characters from where the match
											// starts, whatever the marker's length. The remainder
											// of the path is used as-is for matching, not just its
											// first segment.
											strFolderStructure = strFolderStructure.Substring((intPos1 + 5));
										}
									}
									else
									{
										// Keeps only the first path segment below
										// strSourceDirectory. This assumes the file path starts
										// with that directory plus one separator; a shorter path
										// throws here, and the catch below skips the file.
										strFolderStructure = strFolderStructure.Substring((strSourceDirectory.Length + 1));
										intSpan = strFolderStructure.IndexOf('\\');
										if (intSpan != -1)
										{
											strFolderStructure = strFolderStructure.Substring(0, intSpan);
										}
									}
									// c06904d24f51f83c1edbdc72e323f7c4d and
									// c4e9cdf52e518edbba52642991ada4942 are read as parallel lists
									// by index. The first entry that matches wins, so their order
									// decides ties.
									for (int i2 = 0; i2 < c06904d24f51f83c1edbdc72e323f7c4d.Count; i2++)
									{
										try
										{
											// Matches case-insensitively in either direction: the
											// segment starts with the entry, or the entry starts
											// with the segment. When the entry is shorter than the
											// segment, the count argument runs past its end and
											// IndexOf throws; that entry is skipped by the catch.
											if (strFolderStructure.IndexOf(c06904d24f51f83c1edbdc72e323f7c4d[i2], 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0 || c06904d24f51f83c1edbdc72e323f7c4d[i2].IndexOf(strFolderStructure, 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0)
											{
												strUserName = c4e9cdf52e518edbba52642991ada4942[i2];
												break;
											}
										}
										catch
										{
											continue;
										}
									}
									// When the resolved name equals the looked-up value, the file
									// is skipped without being imported.
									if (strUserName != A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(6668))
									{
										try
										{
											try
											{
												Client.ImpersonateUser(ItemChoice.PrimarySmtpAddress, strUserName);
												c494a729f85792ad367716a818d39aea3 = strUserName;
											}
											catch (Exception ex)
											{
												// Depending on the error text and on
												// c226713bf3510b4d8c39991fb8df0262d, it first calls
												// cccba8514103834ecfc5821ae2845c410 or waits 5
												// seconds. It then retries once. A second failure
												// goes to the catch below, which skips this file.
												if (ex.Message.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33976), 0) != -1 || (ex.Message.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34055), 0) != -1 && c226713bf3510b4d8c39991fb8df0262d == 32))
												{
													cc922bd3caca49fa19d6edebdfeded9e3();
												}
												else
												{
													Thread.Sleep(5000);
												}
												Client.ImpersonateUser(ItemChoice.PrimarySmtpAddress, strUserName);
												c494a729f85792ad367716a818d39aea3 = strUserName;
											}
											// Mailbox info is refreshed for every file. Its
											// RootUri is the parent folder when
											// c0e47dde7b734bbdf709295125bf26913 is checked or
											// c226713bf3510b4d8c39991fb8df0262d is 30.
											ExchangeMailboxInfo objMailboxInfo = Client.GetMailboxInfo(strUserName);
											c942ba594a830c8d52268398f9a8c4979 = objMailboxInfo;
											string strExUser = strUserName;
											// The mapping is logged only when the user differs
											// from the one for the previous file, so consecutive
											// files for one user log once.
											if (strExUser != strUser)
											{
												if (strExUser.Length > 0)
												{
													try
													{
														strtext = string.Empty;
														strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34062) + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(21015) + strFolderStructure;
														c6666df265f8aecbf598f401666a7ae53(strtext);
														strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34089) + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(21015) + strExUser;
														c6666df265f8aecbf598f401666a7ae53(strtext);
													}
													catch
													{
													}
												}
												strNewMainFolder = strFolderStructure;
												strUser = strExUser;
											}
										}
										catch (Exception)
										{
											continue;
										}
									}
									else
									{
										continue;
									}
									IEWSClient objOffice = Client;
									string strFolderPath = "";
									if (c0e47dde7b734bbdf709295125bf26913.Checked || c226713bf3510b4d8c39991fb8df0262d == 30)
									{
										strFolderPath = c942ba594a830c8d52268398f9a8c4979.RootUri;
									}
									else
									{
										strFolderPath = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33926);
									}
									if (c806d5967fc8dee505d364d897b5326d5.Checked)
									{
										try
										{
											strFileName = string.Empty;
											string strfolder = string.Empty;
											// Scans all files, not just the current one, and
											// clears booldestroot as soon as a file's path below
											// the source directory does not start with the first
											// file's leading part. This repeats on every iteration
											// of the outer loop.
											for (int i2 = 0; i2 < srcMboxFiles.Count; i2++)
											{
												intPos = srcMboxFiles[i2].ToString().IndexOf('\\', intLen);
												if (intPos != -1)
												{
													strFileName = srcMboxFiles[i2].ToString().Substring((intPos + 1));
													if (i2 > 0)
													{
														if (strFileName.IndexOf(strfolder, 0) != 0)
														{
															booldestroot = false;
															break;
														}
													}
													else
													{
														strfolder = strFileName;
														intPos = strfolder.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(6128), 0);
														if (intPos != -1)
														{
															strfolder = strfolder.Substring(0, intPos);
														}
													}
												}
											}
										}
										catch
										{
										}
										c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.GetFolderInfo(strFolderPath);
									}
									else
									{
										// Reuses an existing folder of the same name so files
										// resolving to one user and name do not create duplicates.
										// The folder is created only when the lookup returns null.
										objOffice.FolderExists(strFolderPath, strNewFolder, out c5709a0e2b2ffcdf0ce3deda867bcdb89);
										if (c5709a0e2b2ffcdf0ce3deda867bcdb89 == null)
										{
											c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.CreateFolder(strFolderPath, strNewFolder);
										}
									}
								}
								catch
								{
									// The file's folder could not be resolved: it is skipped rather
									// than imported into the folder of the file before it.
									continue;
								}
							}
						}
						cc635e13c9bdbbb2b1d1c2280754cef63 = srcMboxFiles[i1].ToString();
						// Any of the three endings routes the file to the MBOX reader. Everything
						// else is opened as PST.
						if (srcMboxFiles[i1].ToString().ToLower().EndsWith(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30984)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30995)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31004)))
						{
							// The two migration methods differ in the first argument passed to the
							// readers here: 11 in this one, 24 in the other.
							ReadFolderStructure_MBOX(11, null, "", srcMboxFiles[i1].ToString(), "", c5709a0e2b2ffcdf0ce3deda867bcdb89, null, null, null);
						}
						else
						{
							pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[i1].ToString());
							try
							{
								ReadFolderStructure(11, pst.RootFolder, pst, null, "", srcMboxFiles[i1].ToString(), "", c5709a0e2b2ffcdf0ce3deda867bcdb89, null, null, null);
							}
							finally
							{
								// The PST is disposed, even when the read throws, before checking
								// the restart flag, so neither holds the file open.
								pst.Dispose();
							}
							// Only the PST path checks this flag. When it is set, the loop stops
							// and the whole run restarts from the first file below.
							if (cf2c51b23b6c0746dd33236c43c5520a9)
							{
								break;
							}
						}
					}
					catch (Exception ex)
					{
						DialogResult ret = MessageBox.Show(ex.Message);
						cccba8514103834ecfc5821ae2845c410();
						return;
					}
				}
				// c9b4525c8cd86d004a7edd4c217069fb3 is disposed once after the loop, not per file.
				if (c9b4525c8cd86d004a7edd4c217069fb3 != null)
					c9b4525c8cd86d004a7edd4c217069fb3.Dispose();
				// The completion report runs only when no restart was requested. The status text
				// depends on whether ce10489e5b3f9028d2886f18182e3d2cb stopped the loop early.
				if (!cf2c51b23b6c0746dd33236c43c5520a9)
				{
					string strstatus;
					if (ce10489e5b3f9028d2886f18182e3d2cb)
						strstatus = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31138);
					else
						strstatus = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31177);
					string strtxt = ca56451a33cef7e67a4cd8d721b11baf7.Text.Trim();
					// With c806d5967fc8dee505d364d897b5326d5 checked, mail goes to the mailbox
					// root, so no folder name is appended to the status.
					if (c806d5967fc8dee505d364d897b5326d5.Checked)
						strtxt = string.Empty;
					strstatus = strstatus + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34130) + strtxt;
					try
					{
						strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34272) + strtxt;
						c6666df265f8aecbf598f401666a7ae53(strtext);
						if (ce10489e5b3f9028d2886f18182e3d2cb)
							strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31352);
						else
							strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31407);
						c6666df265f8aecbf598f401666a7ae53(strtext);
					}
					catch
					{
					}
					// Called before the dialog, so the step it performs does not wait on the user
					// closing the message box.
					cccba8514103834ecfc5821ae2845c410();
					DialogResult MessageToDisplay1 = MainWindow.TopMostMessageBox.Show(strstatus, cd0ae8e3ba78a411d849ed496e5266f0b);
					if (cb8a273365661024d38e0a583297734c2)
					{
						strstatus = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31492);
						MainWindow.TopMostMessageBox.Show(strstatus, cd0ae8e3ba78a411d849ed496e5266f0b);
					}
					// The log is opened only when the file exists under strInstallationPath. A
					// missing log is not reported.
					string fileName = strInstallationPath + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(4120);
					if (File.Exists(fileName))
						Process.Start(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31744), fileName);
				}
				else
				{
					try
					{
						// The flag is cleared before recursing. If it were not, the restarted run
						// would loop on it again. caf5f75f209e15e90e94ac73d07cddcc0 is set so
						// later code can see that this is a restarted pass. Each restart adds a
						// stack frame.
						cf2c51b23b6c0746dd33236c43c5520a9 = false;
						caf5f75f209e15e90e94ac73d07cddcc0 = true;
						MigrateFilesToServer();
					}
					catch
					{
						cccba8514103834ecfc5821ae2845c410();
					}
				}
			}
			catch (Exception ex)
			{
				DialogResult ret = MessageBox.Show(ex.Message);
				cccba8514103834ecfc5821ae2845c410();
			}
		}
		
		/// <summary>
		/// Same flow as MigrateFilesToServer, except an impersonation failure skips the file with no
		/// wait or retry, as a failure of GetMailboxInfo does.
		/// The readers get 24 instead of 11, and the log and status texts differ.
		/// </summary>
		void MigrateFilesToServerWithoutImpersonationRetry()
		{
			try
			{
				int intLen = strSourceDirectory.Length;
				bool booldestroot = true;
				string strNewMainFolder = "";
				string strUser = "";
				int intSpan;
				string strtext;
				for (int i1 = 0; i1 < srcMboxFiles.Count; i1++)
				{
					try
					{
						try
						{
							strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30901) + srcMboxFiles[i1];
							c6666df265f8aecbf598f401666a7ae53(strtext);
						}
						catch
						{
						}
						if (ce10489e5b3f9028d2886f18182e3d2cb)
						{
							break;
						}
						PersonalStorage pst = null;
						string strFileName = "";
						int intPos = srcMboxFiles[i1].ToString().LastIndexOf('\\');
						if (intPos != -1)
						{
							strFileName = srcMboxFiles[i1].ToString().Substring(intPos + 1);
							c3127714b2d54775976db197c2dfe642d = strFileName;
							intSpan = strFileName.LastIndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30750));
							if (intSpan == -1)
								intSpan = 4;
							else
								intSpan = strFileName.Length - intSpan;
							strFileName = strFileName.Substring(0, strFileName.Length - intSpan);
						}
						string strNewFolder = ca56451a33cef7e67a4cd8d721b11baf7.Text.ToString() + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(27728) + strFileName;
						c354127f6cbfe99c6289bfc6b2bd6768b = strNewFolder;
						if (!ce07b53e56fe21513dfd8dcfb831e8157.Checked)
						{
							IEWSClient objOffice = Client;
							string strFolderPath = "";
							if (c0e47dde7b734bbdf709295125bf26913.Checked || c226713bf3510b4d8c39991fb8df0262d == 30)
							{
								strFolderPath = c942ba594a830c8d52268398f9a8c4979.RootUri;
							}
							else
							{
								strFolderPath = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33926);
							}
							if (c806d5967fc8dee505d364d897b5326d5.Checked)
							{
								c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.GetFolderInfo(strFolderPath);
							}
							else
							{
								c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.CreateFolder(strFolderPath, strNewFolder);
							}
						}
						else
						{
							if (ce07b53e56fe21513dfd8dcfb831e8157.Checked)
							{
								try
								{
									string strUserName = string.Empty;
									string strFolderStructure = srcMboxFiles[i1].ToString();
									if (strFolderStructure.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33967)) != -1)
									{
										int intPos1 = strFolderStructure.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33967), 0, StringComparison.OrdinalIgnoreCase);
										if (intPos1 != -1)
										{
											strFolderStructure = strFolderStructure.Substring((intPos1 + 5));
										}
									}
									else
									{
										strFolderStructure = strFolderStructure.Substring((strSourceDirectory.Length + 1));
										intSpan = strFolderStructure.IndexOf('\\');
										if (intSpan != -1)
										{
											strFolderStructure = strFolderStructure.Substring(0, intSpan);
										}
									}
									for (int i2 = 0; i2 < c06904d24f51f83c1edbdc72e323f7c4d.Count; i2++)
									{
										try
										{
											if (strFolderStructure.IndexOf(c06904d24f51f83c1edbdc72e323f7c4d[i2], 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0 || c06904d24f51f83c1edbdc72e323f7c4d[i2].IndexOf(strFolderStructure, 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0)
											{
												strUserName = c4e9cdf52e518edbba52642991ada4942[i2];
												break;
											}
										}
										catch
										{
											continue;
										}
									}
									if (strUserName != A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(6668))
									{
										try
										{
											try
											{
												// A failure skips the file, which would otherwise go
												// in under the previous impersonation.
												Client.ImpersonateUser(ItemChoice.PrimarySmtpAddress, strUserName);
											}
											catch (Exception)
											{
												continue;
											}
											ExchangeMailboxInfo objMailboxInfo = Client.GetMailboxInfo(strUserName);
											c942ba594a830c8d52268398f9a8c4979 = objMailboxInfo;
											string strExUser = strUserName;
											if (strExUser != strUser)
											{
												if (strExUser.Length > 0)
												{
													try
													{
														strtext = string.Empty;
														strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34062) + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(21015) + strFolderStructure;
														c6666df265f8aecbf598f401666a7ae53(strtext);
														strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34337) + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(21015) + strExUser;
														c6666df265f8aecbf598f401666a7ae53(strtext);
													}
													catch
													{
													}
												}
												strNewMainFolder = strFolderStructure;
												strUser = strExUser;
											}
										}
										catch (Exception)
										{
											continue;
										}
									}
									else
									{
										continue;
									}
									IEWSClient objOffice = Client;
									string strFolderPath = "";
									if (c0e47dde7b734bbdf709295125bf26913.Checked || c226713bf3510b4d8c39991fb8df0262d == 30)
									{
										strFolderPath = c942ba594a830c8d52268398f9a8c4979.RootUri;
									}
									else
									{
										strFolderPath = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(33926);
									}
									if (c806d5967fc8dee505d364d897b5326d5.Checked)
									{
										try
										{
											strFileName = string.Empty;
											string strfolder = string.Empty;
											for (int i2 = 0; i2 < srcMboxFiles.Count; i2++)
											{
												intPos = srcMboxFiles[i2].ToString().IndexOf('\\', intLen);
												if (intPos != -1)
												{
													strFileName = srcMboxFiles[i2].ToString().Substring((intPos + 1));
													if (i2 > 0)
													{
														if (strFileName.IndexOf(strfolder, 0) != 0)
														{
															booldestroot = false;
															break;
														}
													}
													else
													{
														strfolder = strFileName;
														intPos = strfolder.IndexOf(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(6128), 0);
														if (intPos != -1)
														{
															strfolder = strfolder.Substring(0, intPos);
														}
													}
												}
											}
										}
										catch
										{
										}
										c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.GetFolderInfo(strFolderPath);
									}
									else
									{
										objOffice.FolderExists(strFolderPath, strNewFolder, out c5709a0e2b2ffcdf0ce3deda867bcdb89);
										if (c5709a0e2b2ffcdf0ce3deda867bcdb89 == null)
										{
											c5709a0e2b2ffcdf0ce3deda867bcdb89 = objOffice.CreateFolder(strFolderPath, strNewFolder);
										}
									}
								}
								catch
								{
									// The file's folder could not be resolved: it is skipped rather
									// than imported into the folder of the file before it.
									continue;
								}
							}
						}
						cc635e13c9bdbbb2b1d1c2280754cef63 = srcMboxFiles[i1].ToString();
						if (srcMboxFiles[i1].ToString().ToLower().EndsWith(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30984)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(30995)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31004)))
						{
							ReadFolderStructure_MBOX(24, null, "", srcMboxFiles[i1].ToString(), "", c5709a0e2b2ffcdf0ce3deda867bcdb89, null, null, null);
						}
						else
						{
							pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[i1].ToString());
							try
							{
								ReadFolderStructure(24, pst.RootFolder, pst, null, "", srcMboxFiles[i1].ToString(), "", c5709a0e2b2ffcdf0ce3deda867bcdb89, null, null, null);
							}
							finally
							{
								pst.Dispose();
							}
							if (cf2c51b23b6c0746dd33236c43c5520a9)
							{
								break;
							}
						}
					}
					catch (Exception ex)
					{
						DialogResult ret = MessageBox.Show(ex.Message);
						cccba8514103834ecfc5821ae2845c410();
						return;
					}
				}
				if (c9b4525c8cd86d004a7edd4c217069fb3 != null)
					c9b4525c8cd86d004a7edd4c217069fb3.Dispose();
				if (!cf2c51b23b6c0746dd33236c43c5520a9)
				{
					string strstatus;
					if (ce10489e5b3f9028d2886f18182e3d2cb)
						strstatus = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31138);
					else
						strstatus = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31177);
					string strtxt = ca56451a33cef7e67a4cd8d721b11baf7.Text.Trim();
					if (c806d5967fc8dee505d364d897b5326d5.Checked)
						strtxt = string.Empty;
					strstatus = strstatus + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34374) + strtxt;
					try
					{
						strtext = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(34510) + strtxt;
						c6666df265f8aecbf598f401666a7ae53(strtext);
						if (ce10489e5b3f9028d2886f18182e3d2cb)
							c6666df265f8aecbf598f401666a7ae53(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31352));
						else
							c6666df265f8aecbf598f401666a7ae53(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31407));
					}
					catch
					{
					}
					cccba8514103834ecfc5821ae2845c410();
					MainWindow.TopMostMessageBox.Show(strstatus, cd0ae8e3ba78a411d849ed496e5266f0b);
					if (cb8a273365661024d38e0a583297734c2)
					{
						strstatus = A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31492);
						DialogResult ret1 = MainWindow.TopMostMessageBox.Show(strstatus, cd0ae8e3ba78a411d849ed496e5266f0b);
					}
					string sFileName = strInstallationPath + A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(4120);
					if (File.Exists(sFileName))
					{
						Process.Start(A.c1b279754ed15ef2983797d3fc8f27920.c7de00d0b839a2daaff02bbfea3d614d2(31744), sFileName);
					}
				}
				else
				{
					try
					{
						cf2c51b23b6c0746dd33236c43c5520a9 = false;
						caf5f75f209e15e90e94ac73d07cddcc0 = true;
						// The restart recurses into this same method, so a run started without
						// retry stays without retry.
						MigrateFilesToServerWithoutImpersonationRetry();
					}
					catch
					{
						cccba8514103834ecfc5821ae2845c410();
					}
				}
			}
			catch (Exception ex)
			{
				DialogResult ret = MessageBox.Show(ex.Message);
				cccba8514103834ecfc5821ae2845c410();
			}
		}
	}
}
