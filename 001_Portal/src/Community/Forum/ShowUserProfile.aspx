<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Community.Forum.ShowUserProfile" %>
