/*
 * Drives the Workshop manager against a started Steam client. Every request answers through a
 * callback that the test waits for by stepping frames. Create wraps item creation and returns the
 * new id. The first test updates that item, lists it, downloads it and votes on it. The second
 * checks that a listing spanning pages arrives in one answer, and the third checks ticket requests
 * and their response event.
 */
using System.Collections.Generic;
using System.Linq;
using Dravotec;
using StandIn;
using Steamworks;
using Xunit;

/// <summary>On the started Steam client, a Workshop item is created, updated, listed, downloaded and voted on, and auth session tickets come back.</summary>
public class SteamWorkshopTests : TestScene
{
    readonly SteamUGCManager workshop;

    public SteamWorkshopTests()
    {
        SteamClient.Start(480, "english");
        // The pump makes UpdateAction.Update run on every frame the host steps.
        Place<UpdateActionPump>("Updates");
        // The value read here is discarded; the property is only touched inside a build. The next
        // line then requires the manager to report itself initialized.
        Host.Build(() => { bool starting = SteamManager.Initialized; });
        Assert.True(SteamManager.Initialized);
        workshop = new SteamUGCManager();
    }

    PublishedFileId_t Create(string title, string content)
    {
        PublishedFileId_t created = new PublishedFileId_t();
        // The flag stays null until the callback runs, so RunUntil waits for any answer and the
        // assert then demands it be true.
        bool? success = null;
        workshop.CreateItem(title, "A map of the temple", "{\"level\":\"Level_02\"}", content, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic,
            EWorkshopFileType.k_EWorkshopFileTypeCommunity, (ok, id) => { success = ok; created = id; });
        RunUntil(() => success != null);
        Assert.True(success);
        return created;
    }

    [Fact]
    public void AnItemIsCreatedUpdatedListedDownloadedAndVotedOn()
    {
        PublishedFileId_t id = Create("Temple", "first draft");
        bool? updated = null;
        workshop.UpdateItem(id, "Temple v2", "A map of the temple", "{\"level\":\"Level_03\"}", "second draft", ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic, ok => updated = ok);
        RunUntil(() => updated != null);
        Assert.True(updated);

        List<SteamUGCManager.UGCItem> mine = null, all = null;
        // Both listings are requested before waiting, so their callbacks may come in either order;
        // the wait needs both.
        workshop.GetItemsForUser(76561197960265733ul, (ok, items) => { Assert.True(ok); mine = items; });
        workshop.GetItems((ok, items) => { Assert.True(ok); all = items; });
        RunUntil(() => mine != null && all != null);
        // The user's listing must hold only this item, carrying the updated title and metadata
        // rather than the ones given at creation.
        SteamUGCManager.UGCItem listed = Assert.Single(mine);
        Assert.Equal("Temple v2", listed.details.m_rgchTitle);
        Assert.Equal("{\"level\":\"Level_03\"}", listed.metaData);
        Assert.Equal(id, Assert.Single(all).details.m_nPublishedFileId);

        string content = null;
        workshop.GetItemContent(id, text => content = text);
        RunUntil(() => content != null);
        // The downloaded content is the update's text, not the first draft.
        Assert.Equal("second draft", content);

        bool? voted = null;
        workshop.VoteItem(id, true, ok => voted = ok);
        RunUntil(() => voted != null);
        Assert.True(voted);
        GetUserItemVoteResult_t? vote = null;
        workshop.GetUserVoted(id, (ok, result) => { Assert.True(ok); vote = result; });
        RunUntil(() => vote != null);
        Assert.True(vote.Value.m_bVotedUp);
        Assert.False(vote.Value.m_bVotedDown);
    }

    [Fact]
    public void AListLongerThanAPageComesBackWholeAndOnce()
    {
        // 51 items is one more than the 50 results a Steam UGC query page returns, so this listing
        // must span two pages.
        for (int i = 0; i < 51; i++) Create("Map " + i, "content " + i);
        List<bool> answers = new List<bool>();
        List<SteamUGCManager.UGCItem> listed = null;
        workshop.GetItemsForUser(76561197960265733ul, (ok, items) => { answers.Add(ok); listed = items; });
        // A fixed 400 frames is used instead of RunUntil, so a second or late callback would still
        // be recorded in answers.
        Host.Step(400);
        Assert.Equal(new[] { true }, answers);
        // Counting distinct ids shows no page was dropped or returned twice.
        Assert.Equal(51, listed.Select(item => item.details.m_nPublishedFileId).Distinct().Count());
    }

    [Fact]
    public void ATicketRequestIsAnsweredWithTheTicketAndATooSmallBufferGetsNone()
    {
        using (SteamTicketManager tickets = new SteamTicketManager())
        {
            List<SteamRequestTicketResponseEventArgs> responses = new List<SteamRequestTicketResponseEventArgs>();
            tickets.requestTicketResponseEvent += (sender, e) => responses.Add(e);
            SteamTicket ticket = tickets.RequestTicket(1024);
            // A 16-byte buffer yields no ticket. The single response below shows it raises no
            // event either.
            Assert.Null(tickets.RequestTicket(16));
            // One frame is enough for the 1024-byte request to be answered.
            Host.Step();

            SteamRequestTicketResponseEventArgs response = Assert.Single(responses);
            Assert.Same(ticket, response.Ticket);
            Assert.Equal(EResult.k_EResultOK, response.Result);
            Assert.True(ticket.IsValid);
        }
    }
}
