<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Option.SaveOption" %>
