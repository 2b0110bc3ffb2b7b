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
		/// calls ResetControls and ends the whole run, so later files are not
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
							strtext = Strings.Get(30901) + srcMboxFiles[i1];
							UpdateStatus(strtext);
						}
						catch
						{
						}
						if (stopRequested)
						{
							break;
						}
						PersonalStorage pst = null;
						string strFileName = "";
						int intPos = srcMboxFiles[i1].ToString().LastIndexOf('\\');
						if (intPos != -1)
						{
							strFileName = srcMboxFiles[i1].ToString().Substring(intPos + 1);
							strCurrentFileName = strFileName;
							// Trims the extension. If the marker is found, everything from its
							// last occurrence is cut. Example: an 11-character name with the
							// marker at index 7 gives intSpan 4, which keeps the first 7
							// characters. If the marker is not found, the last 4 characters are
							// cut anyway, and a name shorter than 4 makes Substring throw, which
							// ends the run.
							intSpan = strFileName.LastIndexOf(Strings.Get(30750));
							if (intSpan == -1)
								intSpan = 4;
							else
								intSpan = strFileName.Length - intSpan;
							strFileName = strFileName.Substring(0, strFileName.Length - intSpan);
						}
						string strNewFolder = tbOutputFolder.Text.ToString() + Strings.Get(27728) + strFileName;
						strServerFolderName = strNewFolder;
						if (!chkMapMailboxes.Checked)
						{
							IEWSClient objOffice = Client;
							string strFolderPath = "";
							// Without per-user mapping, every file goes to the connected account.
							// When chkMailboxRoot is not checked, a new folder
							// is created unconditionally for each file.
							if (chkUnderMailboxRoot.Checked || targetType == 30)
							{
								strFolderPath = mailboxInfo.RootUri;
							}
							else
							{
								strFolderPath = Strings.Get(33926);
							}
							if (chkMailboxRoot.Checked)
							{
								exchangeDestFolder = objOffice.GetFolderInfo(strFolderPath);
							}
							else
							{
								exchangeDestFolder = objOffice.CreateFolder(strFolderPath, strNewFolder);
							}
						}
						else
						{
							if (chkMapMailboxes.Checked)
							{
								try
								{
									string strUserName = string.Empty;
									string strFolderStructure = srcMboxFiles[i1].ToString();
									if (strFolderStructure.IndexOf(Strings.Get(33967)) != -1)
									{
										int intPos1 = strFolderStructure.IndexOf(Strings.Get(33967), 0, StringComparison.OrdinalIgnoreCase);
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
									// mappedFolders and
									// mappedUsers are read as parallel lists
									// by index. The first entry that matches wins, so their order
									// decides ties.
									for (int i2 = 0; i2 < mappedFolders.Count; i2++)
									{
										try
										{
											// Matches case-insensitively in either direction: the
											// segment starts with the entry, or the entry starts
											// with the segment. When the entry is shorter than the
											// segment, the count argument runs past its end and
											// IndexOf throws; that entry is skipped by the catch.
											if (strFolderStructure.IndexOf(mappedFolders[i2], 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0 || mappedFolders[i2].IndexOf(strFolderStructure, 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0)
											{
												strUserName = mappedUsers[i2];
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
									if (strUserName != Strings.Get(6668))
									{
										try
										{
											try
											{
												Client.ImpersonateUser(ItemChoice.PrimarySmtpAddress, strUserName);
												strImpersonatedUser = strUserName;
											}
											catch (Exception ex)
											{
												// Depending on the error text and on
												// targetType, it first calls
												// ConnectToServer or waits 5
												// seconds. It then retries once. A second failure
												// goes to the catch below, which skips this file.
												if (ex.Message.IndexOf(Strings.Get(33976), 0) != -1 || (ex.Message.IndexOf(Strings.Get(34055), 0) != -1 && targetType == 32))
												{
													ConnectToServer();
												}
												else
												{
													Thread.Sleep(5000);
												}
												Client.ImpersonateUser(ItemChoice.PrimarySmtpAddress, strUserName);
												strImpersonatedUser = strUserName;
											}
											// Mailbox info is refreshed for every file. Its
											// RootUri is the parent folder when
											// chkUnderMailboxRoot is checked or
											// targetType is 30.
											ExchangeMailboxInfo objMailboxInfo = Client.GetMailboxInfo(strUserName);
											mailboxInfo = objMailboxInfo;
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
														strtext = Strings.Get(34062) + Strings.Get(21015) + strFolderStructure;
														UpdateStatus(strtext);
														strtext = Strings.Get(34089) + Strings.Get(21015) + strExUser;
														UpdateStatus(strtext);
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
									if (chkUnderMailboxRoot.Checked || targetType == 30)
									{
										strFolderPath = mailboxInfo.RootUri;
									}
									else
									{
										strFolderPath = Strings.Get(33926);
									}
									if (chkMailboxRoot.Checked)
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
														intPos = strfolder.IndexOf(Strings.Get(6128), 0);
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
										exchangeDestFolder = objOffice.GetFolderInfo(strFolderPath);
									}
									else
									{
										// Reuses an existing folder of the same name so files
										// resolving to one user and name do not create duplicates.
										// The folder is created only when the lookup returns null.
										objOffice.FolderExists(strFolderPath, strNewFolder, out exchangeDestFolder);
										if (exchangeDestFolder == null)
										{
											exchangeDestFolder = objOffice.CreateFolder(strFolderPath, strNewFolder);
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
						strCurrentSourceFile = srcMboxFiles[i1].ToString();
						// Any of the three endings routes the file to the MBOX reader. Everything
						// else is opened as PST.
						if (srcMboxFiles[i1].ToString().ToLower().EndsWith(Strings.Get(30984)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(Strings.Get(30995)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(Strings.Get(31004)))
						{
							// The two migration methods differ in the first argument passed to the
							// readers here: 11 in this one, 24 in the other.
							ReadFolderStructure_MBOX(11, null, "", srcMboxFiles[i1].ToString(), "", exchangeDestFolder, null, null, null);
						}
						else
						{
							pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[i1].ToString());
							try
							{
								ReadFolderStructure(11, pst.RootFolder, pst, null, "", srcMboxFiles[i1].ToString(), "", exchangeDestFolder, null, null, null);
							}
							finally
							{
								// The PST is disposed, even when the read throws, before checking
								// the restart flag, so neither holds the file open.
								pst.Dispose();
							}
							// Only the PST path checks this flag. When it is set, the loop stops
							// and the whole run restarts from the first file below.
							if (m_bTerminate)
							{
								break;
							}
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
						ResetControls();
						return;
					}
				}
				// outputPst is disposed once after the loop, not per file.
				if (outputPst != null)
					outputPst.Dispose();
				// The completion report runs only when no restart was requested. The status text
				// depends on whether stopRequested stopped the loop early.
				if (!m_bTerminate)
				{
					string strstatus;
					if (stopRequested)
						strstatus = Strings.Get(31138);
					else
						strstatus = Strings.Get(31177);
					string strtxt = tbOutputFolder.Text.Trim();
					// With chkMailboxRoot checked, mail goes to the mailbox
					// root, so no folder name is appended to the status.
					if (chkMailboxRoot.Checked)
						strtxt = string.Empty;
					strstatus = strstatus + Strings.Get(34130) + strtxt;
					try
					{
						strtext = Strings.Get(34272) + strtxt;
						UpdateStatus(strtext);
						if (stopRequested)
							strtext = Strings.Get(31352);
						else
							strtext = Strings.Get(31407);
						UpdateStatus(strtext);
					}
					catch
					{
					}
					// Called before the dialog, so the step it performs does not wait on the user
					// closing the message box.
					ResetControls();
					MainWindow.TopMostMessageBox.Show(strstatus, appName);
					if (showFollowUpMessage)
					{
						strstatus = Strings.Get(31492);
						MainWindow.TopMostMessageBox.Show(strstatus, appName);
					}
					// The log is opened only when the file exists under strInstallationPath. A
					// missing log is not reported.
					string fileName = strInstallationPath + Strings.Get(4120);
					if (File.Exists(fileName))
						Process.Start(Strings.Get(31744), fileName);
				}
				else
				{
					try
					{
						// The flag is cleared before recursing. If it were not, the restarted run
						// would loop on it again. bTerminatedByUserDuringCustomerVault is set so
						// later code can see that this is a restarted pass. Each restart adds a
						// stack frame.
						m_bTerminate = false;
						bTerminatedByUserDuringCustomerVault = true;
						MigrateFilesToServer();
					}
					catch
					{
						ResetControls();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				ResetControls();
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
							strtext = Strings.Get(30901) + srcMboxFiles[i1];
							UpdateStatus(strtext);
						}
						catch
						{
						}
						if (stopRequested)
						{
							break;
						}
						PersonalStorage pst = null;
						string strFileName = "";
						int intPos = srcMboxFiles[i1].ToString().LastIndexOf('\\');
						if (intPos != -1)
						{
							strFileName = srcMboxFiles[i1].ToString().Substring(intPos + 1);
							strCurrentFileName = strFileName;
							intSpan = strFileName.LastIndexOf(Strings.Get(30750));
							if (intSpan == -1)
								intSpan = 4;
							else
								intSpan = strFileName.Length - intSpan;
							strFileName = strFileName.Substring(0, strFileName.Length - intSpan);
						}
						string strNewFolder = tbOutputFolder.Text.ToString() + Strings.Get(27728) + strFileName;
						strServerFolderName = strNewFolder;
						if (!chkMapMailboxes.Checked)
						{
							IEWSClient objOffice = Client;
							string strFolderPath = "";
							if (chkUnderMailboxRoot.Checked || targetType == 30)
							{
								strFolderPath = mailboxInfo.RootUri;
							}
							else
							{
								strFolderPath = Strings.Get(33926);
							}
							if (chkMailboxRoot.Checked)
							{
								exchangeDestFolder = objOffice.GetFolderInfo(strFolderPath);
							}
							else
							{
								exchangeDestFolder = objOffice.CreateFolder(strFolderPath, strNewFolder);
							}
						}
						else
						{
							if (chkMapMailboxes.Checked)
							{
								try
								{
									string strUserName = string.Empty;
									string strFolderStructure = srcMboxFiles[i1].ToString();
									if (strFolderStructure.IndexOf(Strings.Get(33967)) != -1)
									{
										int intPos1 = strFolderStructure.IndexOf(Strings.Get(33967), 0, StringComparison.OrdinalIgnoreCase);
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
									for (int i2 = 0; i2 < mappedFolders.Count; i2++)
									{
										try
										{
											if (strFolderStructure.IndexOf(mappedFolders[i2], 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0 || mappedFolders[i2].IndexOf(strFolderStructure, 0, strFolderStructure.Length, StringComparison.OrdinalIgnoreCase) == 0)
											{
												strUserName = mappedUsers[i2];
												break;
											}
										}
										catch
										{
											continue;
										}
									}
									if (strUserName != Strings.Get(6668))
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
											mailboxInfo = objMailboxInfo;
											string strExUser = strUserName;
											if (strExUser != strUser)
											{
												if (strExUser.Length > 0)
												{
													try
													{
														strtext = string.Empty;
														strtext = Strings.Get(34062) + Strings.Get(21015) + strFolderStructure;
														UpdateStatus(strtext);
														strtext = Strings.Get(34337) + Strings.Get(21015) + strExUser;
														UpdateStatus(strtext);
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
									if (chkUnderMailboxRoot.Checked || targetType == 30)
									{
										strFolderPath = mailboxInfo.RootUri;
									}
									else
									{
										strFolderPath = Strings.Get(33926);
									}
									if (chkMailboxRoot.Checked)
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
														intPos = strfolder.IndexOf(Strings.Get(6128), 0);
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
										exchangeDestFolder = objOffice.GetFolderInfo(strFolderPath);
									}
									else
									{
										objOffice.FolderExists(strFolderPath, strNewFolder, out exchangeDestFolder);
										if (exchangeDestFolder == null)
										{
											exchangeDestFolder = objOffice.CreateFolder(strFolderPath, strNewFolder);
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
						strCurrentSourceFile = srcMboxFiles[i1].ToString();
						if (srcMboxFiles[i1].ToString().ToLower().EndsWith(Strings.Get(30984)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(Strings.Get(30995)) || srcMboxFiles[i1].ToString().ToLower().EndsWith(Strings.Get(31004)))
						{
							ReadFolderStructure_MBOX(24, null, "", srcMboxFiles[i1].ToString(), "", exchangeDestFolder, null, null, null);
						}
						else
						{
							pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(srcMboxFiles[i1].ToString());
							try
							{
								ReadFolderStructure(24, pst.RootFolder, pst, null, "", srcMboxFiles[i1].ToString(), "", exchangeDestFolder, null, null, null);
							}
							finally
							{
								pst.Dispose();
							}
							if (m_bTerminate)
							{
								break;
							}
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
						ResetControls();
						return;
					}
				}
				if (outputPst != null)
					outputPst.Dispose();
				if (!m_bTerminate)
				{
					string strstatus;
					if (stopRequested)
						strstatus = Strings.Get(31138);
					else
						strstatus = Strings.Get(31177);
					string strtxt = tbOutputFolder.Text.Trim();
					if (chkMailboxRoot.Checked)
						strtxt = string.Empty;
					strstatus = strstatus + Strings.Get(34374) + strtxt;
					try
					{
						strtext = Strings.Get(34510) + strtxt;
						UpdateStatus(strtext);
						if (stopRequested)
							UpdateStatus(Strings.Get(31352));
						else
							UpdateStatus(Strings.Get(31407));
					}
					catch
					{
					}
					ResetControls();
					MainWindow.TopMostMessageBox.Show(strstatus, appName);
					if (showFollowUpMessage)
					{
						strstatus = Strings.Get(31492);
						MainWindow.TopMostMessageBox.Show(strstatus, appName);
					}
					string sFileName = strInstallationPath + Strings.Get(4120);
					if (File.Exists(sFileName))
					{
						Process.Start(Strings.Get(31744), sFileName);
					}
				}
				else
				{
					try
					{
						m_bTerminate = false;
						bTerminatedByUserDuringCustomerVault = true;
						// The restart recurses into this same method, so a run started without
						// retry stays without retry.
						MigrateFilesToServerWithoutImpersonationRetry();
					}
					catch
					{
						ResetControls();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				ResetControls();
			}
		}
	}
}
